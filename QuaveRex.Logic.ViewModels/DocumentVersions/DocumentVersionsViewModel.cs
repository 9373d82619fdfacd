/*
 * Builds the version list of one document, identified by the number and version passed to
 * SetParams, and lets the user open a document referenced from that list. SetParams must run
 * before Initialize, because Initialize reads the stored number and version. Initialize fills
 * Versions from the document history and selects the version whose date matches the document's
 * effective date. It then marks which referenced versions and changing documents exist in the
 * repository. Each database read uses its own read-only unit of work, disposed before its results
 * are processed, and opening a reference navigates to the document browser unless it is the
 * document already shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Views;
using System;

namespace QuaveRex.Logic.ViewModels.DocumentVersions
{
    public class DocumentVersionsViewModel : ViewModelBase, IDocumentVersionsViewModel
    {
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Number and version of the document whose history is shown; only SetParams writes them,
        /// and it leaves them unchanged when its argument is not DocumentVersionsParams.
        /// </summary>
        private long _nro;
        private long _version;

        private DocumentVersionModel _selectedVersion;
        private IList<DocumentVersionModel> _documentVersions;
        private bool _isDocumentAct;
        private bool _isDocumentCommentary;

        public DocumentVersionModel SelectedVersion
        {
            get => _selectedVersion;
            private set => SetPropertyValue(ref _selectedVersion, value);
        }

        public IList<DocumentVersionModel> Versions
        {
            get => _documentVersions;
            private set => SetPropertyValue(ref _documentVersions, value);
        }

        public bool IsDocumentAct
        {
            get => _isDocumentAct;
            set => SetPropertyValue(ref _isDocumentAct, value);
        }

        public bool IsDocumentCommentary
        {
            get => _isDocumentCommentary;
            set => SetPropertyValue(ref _isDocumentCommentary, value);
        }

        public ICommand OpenDocumentCommand { get; }

        public DocumentVersionsViewModel(ILoggerFactory loggerFactory, IUnitOfWorkFactory unitOfWorkFactory, INavigationService navigationService)
            : base(loggerFactory, unitOfWorkFactory)
        {
            _navigationService = navigationService;

            // The command parameter is the referenced document to open, handled by OpenDocument.
            OpenDocumentCommand = new RelayCommand<ReferencedDocumentModel>(OpenDocument);
        }

        public override void SetParams(object @params)
        {
            // Null or any other object type fails this pattern match and is only logged, so a
            // later Initialize loads with whatever number and version were stored before.
            if (!(@params is DocumentVersionsParams documentVersionsParams))
            {
                Logger.Warn("No valid parameters provided.");
                return;
            }

            _nro = documentVersionsParams.Nro;
            _version = documentVersionsParams.Version;
        }

        public override void Initialize()
        {
            // Order matters: the availability pass reads Versions, which PopulateVersions fills.
            PopulateVersions();
            UpdateReferencedDocumentsAvailability();
        }

        private void PopulateVersions()
        {
            Document documentOfSelectedNroAndVersion;
            DocumentHistory history;
            // Both reads share one read-only unit of work, which is disposed before the results
            // are used.
            using (var unitOfWork = UnitOfWorkFactory.CreateReadOnly())
            {
                history = unitOfWork.DocumentHistoryRepository.GetByDocumentNro(_nro);
                documentOfSelectedNroAndVersion = unitOfWork.DocumentRepository.GetByNroAndVersion(_nro, _version);
            }
            if (history == null)
                throw new InvalidOperationException($"No history for document with nro {_nro}");

            // Only acts, and commentaries of type KomentarzObwiesczenia, produce versions; any
            // other document leaves Versions null and leads to Finish below.
            switch (documentOfSelectedNroAndVersion.DocumentMainType)
            {
                case DocumentMainType.Act:
                    // A document with no ActValidity is adapted as ActValidity.Any.
                    Versions = new DocumentVersionModelAdapter().AdaptActHistory(history, documentOfSelectedNroAndVersion.ActValidity ?? ActValidity.Any);
                    IsDocumentAct = true;
                    break;
                case DocumentMainType.Commentary:
                    if (documentOfSelectedNroAndVersion.DocumentType == DocumentType.KomentarzObwiesczenia)
                    {
                        Versions = new DocumentVersionModelAdapter().AdaptCommentaryHistory(history, _nro);
                        IsDocumentCommentary = true;
                    }
                    break;
            }

            // Null and empty lists both call Finish; Initialize still runs the availability pass
            // afterwards, which returns at once for null and loops over nothing for an empty list.
            if (Versions == null || Versions.Count <= 0)
            {
                Finish();
                return;
            }

            // Version dates are converted to UTC before the exact comparison, and no match sets
            // SelectedVersion to null; with no effective date, SelectedVersion keeps its earlier
            // value.
            if (documentOfSelectedNroAndVersion.EffectiveDate != null)
                SelectedVersion = Versions.FirstOrDefault(v =>
                    v.Date.ConvertToUtc() == documentOfSelectedNroAndVersion.EffectiveDate);
        }

        private void UpdateReferencedDocumentsAvailability()
        {
            // Covers the case where PopulateVersions produced no list.
            if (Versions == null)
                return;

            UpdateReferencedVersionsAvailability();
            UpdateReferencedChangingDocumentsAvailability();
        }

        private void UpdateReferencedVersionsAvailability()
        {
            IList<Document> availableDocuments;
            using (var unitOfWork = UnitOfWorkFactory.CreateReadOnly())
                availableDocuments = unitOfWork.DocumentRepository.GetNroVersionAndEffectiveDateByNro(_nro);

            // Each version takes the first document of the same number whose effective date equals
            // the version date in UTC; unmatched versions keep their current Version and
            // IsAvailable.
            foreach (var version in Versions)
            {
                var matchedDocument =
                    availableDocuments.FirstOrDefault(d => d.EffectiveDate == version.Date.ConvertToUtc());
                if (matchedDocument == null)
                    continue;

                version.ReferencedDocumentVersion.Version = matchedDocument.Version;
                version.ReferencedDocumentVersion.IsAvailable = true;
            }
        }

        private void UpdateReferencedChangingDocumentsAvailability()
        {
            using (var unitOfWork = UnitOfWorkFactory.CreateReadOnly())
            {
                // Flattens the referenced changing documents of every change in every version, so
                // one query covers all distinct numbers.
                var referencedChangingDocuments = Versions.SelectMany(v => v.Changes.SelectMany(c => c.ReferencedChangingDocuments)).ToList();
                var referencedNumbers = referencedChangingDocuments.Select(d => d.Nro)
                                                                   .Distinct().ToList();
                var availableDocuments = unitOfWork.DocumentRepository.GetNroVersionsAndSignaturesByNro(referencedNumbers);

                foreach (var referencedChangingDocument in referencedChangingDocuments)
                {
                    // A match needs both number and signature, and among several the highest
                    // version wins: versions 1 and 3 with equal number and signature give Version
                    // 3.
                    var matchedDocument = availableDocuments.Where(d =>
                                                                d.Nro == referencedChangingDocument.Nro &&
                                                                d.Signature == referencedChangingDocument.Signature)
                                                            .OrderByDescending(d => d.Version)
                                                            .FirstOrDefault();
                    if (matchedDocument == null)
                        continue;

                    referencedChangingDocument.Version = matchedDocument.Version;
                    referencedChangingDocument.IsAvailable = true;
                }
            }
        }

        private void OpenDocument(ReferencedDocumentModel referencedDocument)
        {
            var nro = referencedDocument.Nro;
            var version = referencedDocument.Version;
            var unit = referencedDocument.EditorialUnit;

            // Navigates only when the reference points to a document other than the one shown
            // here; Finish runs either way, so choosing the current document only finishes this
            // view.
            if (nro != _nro || version != _version)
            {
                _navigationService.NavigateToView<IDocumentBrowserViewModel>(
                    new DocumentBrowserParams(nro, version, unit, false));
            }

            Finish();
        }
    }
}
