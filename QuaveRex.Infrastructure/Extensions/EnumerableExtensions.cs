using System;
using System.Collections.Generic;
using System.Linq;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Infrastructure.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<IList<T>> Split<T>(this IEnumerable<T> source, int size) =>
            source.Chunk(size);

        public static IEnumerable<T> ScatterSort<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) =>
            source.GroupBy(keySelector)
                .SelectMany(g => g.Select((item, index) => (item, index)))
                .OrderBy(x => x.index)
                .Select(x => x.item);

        public static IEnumerable<DocumentBasicData> DistinctByNroAndVersion(this IEnumerable<DocumentBasicData> source) =>
            source.DistinctBy(d => (d.Nro, d.Version));
    }
}
