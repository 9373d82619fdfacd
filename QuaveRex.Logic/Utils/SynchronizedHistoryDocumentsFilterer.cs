/*
 * Reduces history to one entry per Document.Nro, preferring the newest synchronized entry and
 * falling back to the newest entry when none in the group is synchronized.
 */
using System.Collections.Generic;
using System.Linq;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Logic.Utils
{
    public static class SynchronizedHistoryDocumentsFilterer
    {
        public static IList<History> FilterToNewestSynchronizedDocuments(IList<History> history)
            => history.GroupBy(h => h.Document.Nro)
                      .Select(GetNewestSynchronizedDocumentForNro)
                      .ToList();

        private static History GetNewestSynchronizedDocumentForNro(IGrouping<long, History> historyGrouping)
        {
            var orderedEnumerable = historyGrouping.OrderByDescending(h => h.Date);
            // Entries at 09:00 (synchronized) and 11:00 (not) yield the 09:00 one; with neither
            // synchronized, the 11:00 one is returned.
            return orderedEnumerable.FirstOrDefault(h => h.Document.IsSynchronized) ?? orderedEnumerable.First();
        }
    }
}
