/*
 * Holds the documents view's filter settings as plain settable properties: briefcase, history and
 * history-section flags, the chosen section type and a filter phrase.
 */
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;

namespace QuaveRex.Logic.ViewModels.Documents
{
    public class DocumentsViewModelState : ViewModelStateBase
    {
        public bool IsFilteredToBriefcase { get; set; }
        public bool IsFilteredToHistory { get; set; }
        public bool IsFilteredToHistorySection { get; set; }
        public HistorySectionType SelectedHistorySectionType { get; set; }
        public string FilterPhrase { get; set; }
    }
}
