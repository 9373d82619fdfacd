/*
 * Matches only documents flagged as history entries, which the documents list uses for its history
 * view.
 */
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;

namespace QuaveRex.Logic.ViewModels.Documents.Filters
{
    public class HistoryDocumentFilter : IDocumentFilter
    {
        public bool IsMatch(DocumentModel document)
        {
            return document.IsHistory;
        }
    }
}
