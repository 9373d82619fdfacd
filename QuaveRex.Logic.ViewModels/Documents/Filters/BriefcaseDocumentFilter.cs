/*
 * Matches only documents flagged as briefcase entries, narrowing the documents list to the
 * briefcase.
 */
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;

namespace QuaveRex.Logic.ViewModels.Documents.Filters
{
    internal class BriefcaseDocumentFilter : IDocumentFilter
    {
        public bool IsMatch(DocumentModel document)
        {
            return document.IsBriefcase;
        }
    }
}
