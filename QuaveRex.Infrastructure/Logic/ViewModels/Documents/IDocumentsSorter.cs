using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.ViewModels.Documents
{
    /// <summary>
    /// Sorts documents by different criterias.
    /// </summary>
    public interface IDocumentsSorter
    {
        /// <summary>
        /// Sorts a list of <see cref="DocumentModel"/> by the given sorting mode.
        /// </summary>
        /// <param name="documents">Documents to sort.</param>
        /// <param name="sortingMode">Sorting mode as a criteria to sort documents by.</param>
        /// <returns>Sorted collection of documents.</returns>
        IList<DocumentModel> Sort(IList<DocumentModel> documents, DocumentsSortingMode sortingMode);
    }
}
