/*
 * Orders document lists for display in one of five modes, each a single LINQ ordering by one key.
 * Every mode returns a new list and leaves the input list untouched. Sort dispatches on the mode,
 * and an undefined enum value throws InvalidEnumArgumentException.
 */
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace QuaveRex.Logic.ViewModels.Documents
{
    internal class DocumentsSorter : IDocumentsSorter
    {
        public IList<DocumentModel> Sort(IList<DocumentModel> documents, DocumentsSortingMode sortingMode)
        {
            switch (sortingMode)
            {
                case DocumentsSortingMode.Default:
                    return SortDocumentsInDefaultOrder(documents);

                case DocumentsSortingMode.AlphabeticallyAscending:
                    return SortDocumentsAlphabetically(documents, true);

                case DocumentsSortingMode.AlphabeticallyDescending:
                    return SortDocumentsAlphabetically(documents, false);

                case DocumentsSortingMode.ByDateFromNewest:
                    return SortDocumentsByDate(documents, true);

                case DocumentsSortingMode.ByDateFromOldest:
                    return SortDocumentsByDate(documents, false);

                default:
                    throw new InvalidEnumArgumentException(nameof(sortingMode));
            }
        }

        private IList<DocumentModel> SortDocumentsInDefaultOrder(IList<DocumentModel> documents)
        {
            // Default mode puts the newest EntryDateTime first; LINQ ordering is stable, so
            // documents with equal times keep their input order.
            return documents.OrderByDescending(document => document.EntryDateTime).ToList();
        }

        private IList<DocumentModel> SortDocumentsAlphabetically(IList<DocumentModel> documents, bool ascending)
        {
            // Titles are compared with the default string comparer, so ascending order puts null
            // titles first.
            return ascending
                ? documents.OrderBy(document => document.Title).ToList()
                : documents.OrderByDescending(document => document.Title).ToList();
        }

        private IList<DocumentModel> SortDocumentsByDate(IList<DocumentModel> documents, bool fromNewest)
        {
            return fromNewest
                ? documents.OrderByDescending(document => document.DocumentDate).ToList()
                : documents.OrderBy(document => document.DocumentDate).ToList();
        }
    }
}
