/*
 * Supplies fixed sample data for a documents view to bind to. It needs no services, database or
 * network. It holds one history entry and a fixed synchronization date. Commands and nested view
 * models are never assigned, and the lifecycle members do nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;
using QuaveRex.TrayAddin.ViewModels.Documents;
using IDocumentsViewModel = QuaveRex.TrayAddin.ViewModels.Documents.IDocumentsViewModel;

namespace QuaveRex.TrayAddin.ViewModels.Design.Documents
{
    /// <summary>
    /// Implements only the interface, not ViewModelBase, so the assembly scan in IoC does not
    /// register it.
    /// </summary>
    public class DocumentsViewModel : IDocumentsViewModel
    {
        // Binding properties
        public ObservableCollection<DocumentModel> HistoryDocuments { get; } = new ObservableCollection<DocumentModel>
        {
            new DocumentModel
            {
                // One entry fills each field a document row can show, so a layout can be checked
                // with realistic values.
                DocumentType = DocumentType.Standard,
                Title = "Kodeks karny",
                Signature = "Dz.U.2015.1",
                Authors = "Northwind Legal Press",
                DocumentSubtype = "ustawa",
                Validity = ActValidity.Validity,
                MainAuthor = "NLP",
                Nro = 123,
                EntryDateTime = DateTime.Parse("2016-06-01"),
                MainEditionPlace = "abc",
                Version = 1,
                SipUrl = "a",
                QuestionNumber = 1
            }
        };
        public bool HasAnyDocumentsInHistory { get; }

        /// <summary>
        /// Parsed once when the object is created; it never changes.
        /// </summary>
        public DateTime? RecentSynchronizationDate { get; } = DateTime.Parse("2016-08-17 10:11");

        /// <summary>
        /// These getters have no initializer or constructor, so they stay null.
        /// </summary>
        public ICommand OpenQuaveRexCommand { get; }
        public ICommand OpenSytatiaInBrowserCommand { get; }
        public ICommand OpenDocumentCommand { get; }

        public ISytatiaButtonViewModel SytatiaButton { get; }
        public INetworkViewModel Network { get; }
        public ISynchronizationViewModel Synchronization { get; }
        public IUpdatesViewModel Updates { get; }
        public IOptionsViewModel Options { get; }

        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; }

        public event Action Finished;

        /// <summary>
        /// The lifecycle members satisfy IDocumentsViewModel without side effects. OnFinish always
        /// reports that finishing may go ahead.
        /// </summary>
        public void SetParams(object @params)
        {
        }
        public void Initialize() { }
        public bool OnFinish()
        {
            return true;
        }
    }
}
