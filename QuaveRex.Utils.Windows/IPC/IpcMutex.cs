/*
 * Wraps a named OS mutex and tracks ownership in IsOwned and IsAbandoned, and runs every wait and
 * release through the supplied synchronization context's Send. A mutex has to be released by the
 * thread that took it. With the factory's single-thread context, both calls land on one dedicated
 * thread whatever thread the caller is on. Send is synchronous, so the caller still blocks until
 * the wait or release has finished.
 */
using System;
using System.Threading;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils.IPC;

namespace QuaveRex.Utils.Windows.IPC
{
    public class IpcMutex : IIpcMutex
    {
        private readonly ILogger _logger;
        private readonly Mutex _mutex;
        public string Name { get; }
        public bool IsOwned { get; private set; }
        public bool IsAbandoned { get; private set; }

        private readonly SynchronizationContext _synchronizationContext;

        internal IpcMutex(string name, Mutex mutex, ILoggerFactory loggerFactory, SynchronizationContext synchronizationContext)
        {
            Name = name;
            _mutex = mutex;
            _logger = loggerFactory.Create(GetType());
            _synchronizationContext = synchronizationContext;
        }
        
        public bool TakeOwnership(bool wait = false)
        {
            // A second call on an owned instance returns early without waiting again, so this
            // instance takes the mutex at most once and one Release undoes it.
            if (IsOwned)
                return true;

            _synchronizationContext.Send(delegate
            {
                try
                {
                    // With wait false, the call polls with a zero timeout and returns at once.
                    // With wait true, it blocks with no timeout on the context thread, and through
                    // Send the caller blocks too.
                    IsOwned = wait ? _mutex.WaitOne() : _mutex.WaitOne(0, false);
                    IsAbandoned = false;
                }
                catch (AbandonedMutexException)
                {
                    // An abandoned mutex is still acquired by the waiting thread, so ownership is
                    // recorded as taken and the abandonment is flagged.
                    _logger.Warn($"{Name} was abandoned.");
                    IsAbandoned = true;
                    IsOwned = true;
                }
                catch (Exception ex)
                {
                    // Any other failure leaves IsOwned false, so the method returns false.
                    _logger.Error(ex, $"Couldn't take {Name}.");
                }
            });

            return IsOwned;
        }

        public void Release()
        {
            // Releasing without ownership does nothing.
            if (!IsOwned)
                return;

            _synchronizationContext.Send(delegate
            {
                _mutex.ReleaseMutex();
            });

            IsOwned = false;
            IsAbandoned = false;
        }

        public void Dispose()
        {
            // The handle is closed directly on the calling thread, not through the context, and
            // IsOwned is left as it is.
            _mutex.Close();
        }
    }
}
