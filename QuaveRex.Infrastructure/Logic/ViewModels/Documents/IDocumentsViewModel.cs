using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.Documents
{
    /// <summary>
    /// The three count properties ignore every filter, so they can differ from
    /// VisibleDocuments.Count. FilterPhrase is an empty string, not null, when no phrase applies;
    /// test IsFilterApplied instead. SelectedHistorySectionType is a non-nullable enum, so it
    /// always holds a value (Today by default), even when IsHistorySectionFilterApplied is false.
    /// VisibleDocuments is an ObservableCollection, so changes to it notify bound views.
    /// </summary>
    public interface IDocumentsViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets or sets sorting mode of displayed documents visible in the document list.
        /// </summary>
        DocumentsSortingMode SortingMode { get; set; }

        /// <summary>
        /// Gets visible documents.
        /// </summary>
        ObservableCollection<DocumentModel> VisibleDocuments { get; }

        /// <summary>
        /// Gets count of all documents without any filter applied.
        /// </summary>
        int DocumentsCount { get; }

        /// <summary>
        /// Gets count of documents from briefcase without any filter applied.
        /// </summary>
        int BriefcaseDocumentsCount { get; }

        /// <summary>
        /// Gets count of documents from history without any filter applied.
        /// </summary>
        int HistoryDocumentsCount { get; }
     
        /// <summary>
        /// Gets filter phrase. If not applied, returns empty string.
        /// </summary>
        string FilterPhrase { get; }

        /// <summary>
        /// Gets a value indicating whether filter phrase is applied.
        /// </summary>
        bool IsFilterApplied { get; }

        /// <summary>
        /// Gets a value indicating whether filtering by briefcase is applied.
        /// </summary>
        bool IsBriefcaseFilterApplied { get; }

        /// <summary>
        /// Gets a value indicating whether filtering by history is applied.
        /// </summary>
        bool IsHistoryFilterApplied { get; }

        /// <summary>
        /// Gets a value indicating whether filtering by history section is applied.
        /// </summary>
        bool IsHistorySectionFilterApplied { get; }

        /// <summary>
        /// Gets selected history section type.
        /// </summary>
        HistorySectionType SelectedHistorySectionType { get; }
       
        /// <summary>
        /// Gets documents from history sections.
        /// </summary>
        Dictionary<HistorySectionType, List<DocumentModel>> HistorySectionsDocuments { get; }

        /// <summary>
        /// Gets command to open selected document.
        /// </summary>
        ICommand OpenDocumentCommand { get; }

        /// <summary>
        /// Gets command to load next documents.
        /// </summary>
        ICommand FetchNextDocumentsCommand { get; }

        /// <summary>
        /// Gets command to filter displaying documents to show only history ones.
        /// </summary>
        ICommand FilterToHistoryDocumentsCommand { get; }

        /// <summary>
        /// Gets command to filter displaying documents to show only history-section ones.
        /// </summary>
        ICommand FilterToHistorySectionDocumentsCommand { get; }

        /// <summary>
        /// Gets command to filter displaying documents to show only briefcase ones.
        /// </summary>
        ICommand FilterToBriefcaseDocumentsCommand { get; }
    }
}
