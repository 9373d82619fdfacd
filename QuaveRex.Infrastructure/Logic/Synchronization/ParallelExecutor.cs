using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public static class ParallelExecutor
    {
        public static Task Execute<T>(IEnumerable<T> items, Func<T, Task> action)
        {
            return Task.WhenAll(items.Select(action));
        }

        public static async Task<IEnumerable<TResult>> Execute<T, TResult>(IEnumerable<T> items, Func<T, Task<TResult>> action)
        {
            return await Task.WhenAll(items.Select(action));
        }
    }
}
