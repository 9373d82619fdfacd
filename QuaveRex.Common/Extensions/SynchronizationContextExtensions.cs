/*
 * Lets a plain parameterless Action be passed to a SynchronizationContext by wrapping it in a
 * callback that ignores the state. Send runs it synchronously, and Post queues it.
 */
using System.Threading;

namespace QuaveRex.Common.Extensions
{
    public static class SynchronizationContextExtensions
    {
        public static void Send(this SynchronizationContext context, System.Action callback)
        {
            context.Send(state => callback(), null);
        }

        public static void Post(this SynchronizationContext context, System.Action callback)
        {
            context.Post(state => callback(), null);
        }
    }
}
