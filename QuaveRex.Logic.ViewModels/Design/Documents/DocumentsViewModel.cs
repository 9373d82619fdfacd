/*
 * Supplies a documents list view model with fixed counts and filter state. The constructor creates
 * an empty visible collection and one history section that holds a single document. Several
 * properties are expression-bodied constants, so they ignore the settable filter flags and
 * counters. The commands are never assigned and stay null, the lifecycle members do nothing, and
 * OnFinish returns false.
 */
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using QuaveRex.Infrastructure.DataAccess.Enums;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace QuaveRex.Logic.ViewModels.Design.Documents
{
    public class DocumentsViewModel : IDocumentsViewModel
    {
        private ObservableCollection<DocumentModel> _visibleDocuments;

        public bool IsHistorySectionFilterApplied { get; }
        public HistorySectionType SelectedHistorySectionType { get; }
        public ICommand OpenDocumentCommand { get; }

        public ICommand FetchNextDocumentsCommand { get; }
        public ICommand FilterToHistoryDocumentsCommand { get; set; }
        public ICommand FilterToHistorySectionDocumentsCommand { get; }
        public ICommand FilterToBriefcaseDocumentsCommand { get; set; }
        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; }

        public event System.Action Finished;

        public bool OnFinish()
        {
            return false;
        }

        public void Initialize()
        {
        }

        public void SetParams(object @params)
        {
        }

        public Dictionary<HistorySectionType, List<DocumentModel>> HistorySectionsDocuments { get; }
        /// <summary>
        /// Returns the same collection instance every time, so items added through it persist. It
        /// starts empty.
        /// </summary>
        public ObservableCollection<DocumentModel> VisibleDocuments => _visibleDocuments;
        public ObservableCollection<DocumentModel> UserDocuments { get; set; }
        public IViewModelBase ActiveChildViewModel { get; }
        /// <summary>
        /// Fixed at 5, whatever VisibleDocuments, UserDocuments or HistorySectionsDocuments
        /// contain.
        /// </summary>
        public int DocumentsCount => 5;
        public int HistoryDocumentsCount { get; set; }
        public int BriefcaseDocumentsCount { get; set; }
        public string FilterPhrase => "blabla";
        public bool IsFilterApplied => true;
        public bool IsBriefcaseFilterApplied { get; set; }
        public bool IsHistoryFilterApplied => false;
        public DocumentsSortingMode SortingMode { get; set; }

        public DocumentsViewModel()
        {
            _visibleDocuments = new ObservableCollection<DocumentModel>();
            HistorySectionsDocuments = new Dictionary<HistorySectionType, List<DocumentModel>>();
            // Dictionary.Add throws ArgumentException on a duplicate key, so each
            // HistorySectionType can be added only once. Only OlderFromPreviousWeek is present, so
            // reading any other section through the indexer throws KeyNotFoundException.
            HistorySectionsDocuments.Add(HistorySectionType.OlderFromPreviousWeek, new List<DocumentModel>()
            {
                new DocumentModel()
                {
                    Title = "abcbc",
                    DocumentType = DocumentType.UniformText
                }
            });
        }
    }
}
