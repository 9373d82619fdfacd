/*
 * Works out, through two inter-process mutexes, which role this process takes in synchronization.
 * TryOwn first tries the master mutex and records the result in IsMaster. It then tries the
 * synchronization mutex and keeps it only when both attempts succeeded. Otherwise it releases it
 * again and sets at most one of ShouldSynchronize, CanSendRequest or CanReport. Release drops the
 * held mutex and clears those flags. UpdateMasterState probes the master mutex again and leaves
 * the held mutex and the flags alone.
 */
using System;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils.IPC;
namespace QuaveRex.Logic.Synchronization.ServiceLogic
{
    internal class MutexSynchronizer : IDisposable
    {
        private readonly IIpcMutexFactory _mutexFactory;
        private readonly ILogger _logger;
        private IIpcMutex _syncMutex;

        public bool IsMaster { get; private set; }
        public bool ShouldSynchronize { get; private set; }
        public bool CanSendRequest { get; private set; }
        public bool CanReport { get; private set; }

        public MutexSynchronizer(IIpcMutexFactory mutexFactory, ILoggerFactory loggerFactory)
        {
            _mutexFactory = mutexFactory;
            _logger = loggerFactory.Create(typeof(MutexSynchronizer));
        }

        /// <summary>
        /// Returns early with a warning when a mutex is already held, so the earlier flags stay.
        /// Outcomes: master and sync taken sets ShouldSynchronize and keeps the mutex. Master but
        /// sync not taken releases it and sets no flag. Not master but sync taken releases it and
        /// sets CanSendRequest. Neither sets CanReport.
        /// </summary>
        public void TryOwn()
        {
            if (_syncMutex != null)
            {
                _logger.Warn("Service already owns sync mutex.");
                return;
            }

            Clear();
            var syncMasterMutex = _mutexFactory.OpenSynchronizationMaster();
            IsMaster = syncMasterMutex.TakeOwnership(false);
            _syncMutex = _mutexFactory.OpenSynchronization();
            var synchronizeTaken = _syncMutex.TakeOwnership(false);
            syncMasterMutex.Release();
            syncMasterMutex.Dispose();

            if (!IsMaster)
            {
                // Release clears every flag, so the role flag must be set after this call, not
                // before.
                Release();

                if (synchronizeTaken)
                {
                    CanSendRequest = true;
                }
                else
                {
                    CanReport = true;
                }
            }
            else
            {
                if (!synchronizeTaken)
                {
                    Release();
                    _logger.Debug("Couldn't take ownership of sync mutex.");
                }
                else
                {
                    ShouldSynchronize = true;
                }
            }
        }

        public void Release()
        {
            _syncMutex?.Release();
            _syncMutex?.Dispose();
            _syncMutex = null;
            Clear();
        }

        /// <summary>
        /// Only IsMaster changes here; a held synchronization mutex and the role flags keep their
        /// values.
        /// </summary>
        public void UpdateMasterState()
        {
            using (var mutex = _mutexFactory.OpenSynchronizationMaster())
            {
                IsMaster = mutex.TakeOwnership(false);
                mutex.Release();
            }
        }

        public void Dispose()
        {
            Release();
        }

        /// <summary>
        /// Shared by TryOwn and Release so that no role flag survives from an earlier outcome.
        /// </summary>
        private void Clear()
        {
            CanSendRequest = CanReport = ShouldSynchronize = false;
        }
    }
}
