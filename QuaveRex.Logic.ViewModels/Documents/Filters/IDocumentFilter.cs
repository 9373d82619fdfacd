/*
 * Declares an assembly-internal contract with one test: whether a given document model matches a
 * filter.
 */
namespace QuaveRex.Logic.ViewModels.Documents.Filters
{
    using QuaveRex.Infrastructure.Logic.ViewModels.Documents;

    internal interface IDocumentFilter
    {
        #region :: IDocumentFilter - Methods

        bool IsMatch(DocumentModel document);

        #endregion
    }
}
