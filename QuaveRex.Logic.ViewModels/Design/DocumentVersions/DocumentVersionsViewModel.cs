/*
 * Provides a fixed in-memory history of document versions for the versions view. The constructor
 * builds two versions and selects the first one. Each version has a date, a validity value and a
 * list of named changes, and each change lists the referenced documents by Title only. Nothing
 * here loads or refreshes data, so Versions and SelectedVersion keep these values unless a caller
 * assigns new ones. The lifecycle members do nothing, and the flags are fixed.
 */
namespace QuaveRex.Logic.ViewModels.Design.DocumentVersions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    using QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions;
    using QuaveRex.Infrastructure.Logic.ViewModels.Documents;

    public class DocumentVersionsViewModel : IDocumentVersionsViewModel
    {
        #region :: IDocumentVersionsViewModel - Methods

        public DocumentVersionsViewModel()
        {
            // Entries are in date order: the Archive version comes first and the Actual version
            // second. A plain List is used, so callers can add or remove items through the IList
            // property.
            this.Versions = new List<DocumentVersionModel>
                           {
                               new DocumentVersionModel()
                               {
                                   // The named arguments make the year, month and day order
                                   // explicit. The DateTime constructor throws for a day that does
                                   // not exist in the month, so these values must form a real
                                   // calendar date.
                                   Date = new DateTime(year: 2016, month: 7, day: 7),
                                   Changes = new List<DocumentVersionChangeModel>()
                                             {
                                                 new DocumentVersionChangeModel()
                                                 {
                                                     // A change is identified only by its Name, and the
                                                     // models expose no id field, so two changes can only
                                                     // be told apart by their contents.
                                                     Name = "zm",
                                                     ReferencedChangingDocuments = new List<ReferencedDocumentModel>()
                                                                                   {
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           // In each list, the first Title is a source
                                                                                           // reference and the ones after it are article
                                                                                           // titles. No field marks which kind an entry is, so
                                                                                           // only the order groups them.
                                                                                           Title = "Dz.U.2015.1311"
                                                                                       },
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           Title = "art. 1"
                                                                                       },
                                                                                   }
                                                 },
                                             },
                                   Validity = DocumentVersionValidity.Archive,
                               },
                               new DocumentVersionModel()
                               {
                                   Date = new DateTime(year: 2016, month: 9, day: 9),
                                   Changes = new List<DocumentVersionChangeModel>()
                                             {
                                                 new DocumentVersionChangeModel()
                                                 {
                                                     // This version has two changes with the same Name
                                                     // and the same article titles. They differ only in
                                                     // their first Title, so any code that groups or
                                                     // removes duplicates by Name would merge them into
                                                     // one.
                                                     Name = "ogłoszenie",
                                                     ReferencedChangingDocuments = new List<ReferencedDocumentModel>()
                                                                                   {
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           Title = "Dz.U.2016.380"
                                                                                       },
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           Title = "art. 1"
                                                                                       },
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           Title = "art. 5"
                                                                                       },
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           Title = "art. 1775a"
                                                                                       }
                                                                                   }
                                                 },
                                                 new DocumentVersionChangeModel()
                                                 {
                                                     Name = "ogłoszenie",
                                                     ReferencedChangingDocuments = new List<ReferencedDocumentModel>()
                                                                                   {
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           // This differs from the first Title of the previous
                                                                                           // change only by a missing final digit, so a prefix
                                                                                           // or contains match on Title would treat the two as
                                                                                           // related.
                                                                                           Title = "Dz.U.2016.38"
                                                                                       },
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           Title = "art. 1"
                                                                                       },
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           Title = "art. 5"
                                                                                       },
                                                                                       new ReferencedDocumentModel()
                                                                                       {
                                                                                           Title = "art. 1775a"
                                                                                       }
                                                                                   }
                                                 },
                                             },
                                   Validity = DocumentVersionValidity.Actual,
                               }
                           };

            // First() throws InvalidOperationException on an empty list. The list built above has
            // two entries, so this selects the Archive version and not the Actual one.
            this.SelectedVersion = this.Versions.First();
        }

        #endregion

        #region :: IDocumentVersionsViewModel - Properties

        /// <summary>
        /// Settable so the view can change the selection. Nothing checks that the new value is one
        /// of the items in Versions.
        /// </summary>
        public DocumentVersionModel SelectedVersion { get; set; }

        /// <summary>
        /// Assigning a new list does not update SelectedVersion, which keeps pointing at its old
        /// object.
        /// </summary>
        public IList<DocumentVersionModel> Versions { get; set; }

        public bool IsValidationEnabled { get; set; }

        /// <summary>
        /// Has no initializer, so it is always false. Together with IsDocumentAct below, this makes
        /// the view treat the document as an act.
        /// </summary>
        public bool IsDocumentCommentary { get; }

        public bool IsDocumentAct { get; } = true;

        /// <summary>
        /// Get-only with no initializer, so it is always false.
        /// </summary>
        public bool IsFinished { get; }

        public event Action Finished;

        /// <summary>
        /// Ignores its argument, including null. The constructor's data stays the same whatever is
        /// passed.
        /// </summary>
        public void SetParams(object @params)
        {
        }

        /// <summary>
        /// Does nothing. All data is already in place after construction, so it makes no difference
        /// whether this runs before or after SetParams.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Always returns true and has no side effects.
        /// </summary>
        public bool OnFinish()
        {
            return true;
        }

        /// <summary>
        /// Get-only with no initializer, so it is always false.
        /// </summary>
        public bool IsBusy { get; }

        public ICommand OpenDocumentCommand { get; }

        #endregion
    }
}
