/*
 * Runs an action up to attempts times, logging each failure at debug level and sleeping delay
 * milliseconds on the calling thread between tries.
 */
using System;
using System.Threading;
using QuaveRex.Infrastructure.Logger;

namespace QuaveRex.Common.Utils
{
    public static class Repeat
    {
        public static void Action(this Action action, ILogger logger = null, int attempts = 3, int delay = 500)
        {
            for (var i = 1; i <= attempts; i++)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    logger?.Debug($"Exception of type {e.GetType().Name} occured in {i} attempt: {e.Message}");

                    if (i == attempts)
                    {
                        // Rethrows the last failure with its original stack; with the defaults,
                        // three failures take about one second of sleep before the exception
                        // surfaces.
                        throw;
                    }

                    Thread.Sleep(delay);
                    continue;
                }

                break;
            }
        }
    }
}
