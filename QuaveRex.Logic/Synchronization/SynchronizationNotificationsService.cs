using System;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Utils.IPC;
using QuaveRex.Logic.Synchronization.ServiceLogic;

namespace QuaveRex.Logic.Synchronization
{
    internal class SynchronizationNotificationsService : ISynchronizationNotificationsService, IDisposable
    {
        private readonly object _progressLock = new object();
        private readonly ILogger _logger;
        private readonly IpcCommunicator _ipcCommunicator;
        private readonly SynchronizationStateMonitor _synchronizationStateMonitor;
        private readonly SynchronizationStateReporter _synchronizationStateReporter;
        private SynchronizationState _state;

        public bool IsSynchronizationInProgress { get; private set; }
        public bool IsSynchronizationForcedByUser { get; private set; }

        public event Action<bool> SynchronizationRequested;
        public event Action SynchronizationReportRequested;
        public event Action SynchronizationStarted;
        public event Action<SynchronizationState> SynchronizationStateChanged;
        public event Action<bool> SynchronizationFinished;
        public event Action NewDocumentsAdded;
        public event Action<long, long> DocumentContentDownloaded;
        public event Action SynchronizationForcedByUser;

        public SynchronizationNotificationsService(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, IIpcMutexFactory mutexFactory, IIpcService ipcService)
        {
            _logger = loggerFactory.Create(GetType());
            _ipcCommunicator = new IpcCommunicator(loggerFactory, ipcService);
            _synchronizationStateMonitor = new SynchronizationStateMonitor(unitOfWorkFactory, loggerFactory, mutexFactory);
            _synchronizationStateReporter = new SynchronizationStateReporter(unitOfWorkFactory);

            _ipcCommunicator.SynchronizationRequested += isForced => SynchronizationRequested?.Invoke(isForced);
            _ipcCommunicator.SynchronizationReportRequested += () => SynchronizationReportRequested?.Invoke();
            _ipcCommunicator.SynchronizationFinished += RaiseSynchronizationFinished;
            _ipcCommunicator.DocumentContentDownloaded += (nro, version) => DocumentContentDownloaded?.Invoke(nro, version);
            _ipcCommunicator.NewDocumentsAdded += () => NewDocumentsAdded?.Invoke();
            _ipcCommunicator.SynchronizationForcedByUser += () => SynchronizationForcedByUser?.Invoke();
            _synchronizationStateMonitor.StateChanged += RaiseMonitoredStateChanged;
        }

        public void Dispose()
        {
            _synchronizationStateMonitor.Dispose();
            _ipcCommunicator.Dispose();
        }

        public void NotifySynchronizationStartRequested(bool isForced)
        {
            _ipcCommunicator.RequestSynchronization(isForced);
        }

        public void NotifySynchronizationReportRequested()
        {
            _ipcCommunicator.RequestSynchronizationReporting();
        }

        public void NotifySynchronizationStarted(User user)
        {
            SynchronizationState state;

            lock (_progressLock)
            {
                _state = new SynchronizationState { Stage = SynchronizationStage.WaitingForProcess, StartDate = DateTime.UtcNow, User = user };
                _synchronizationStateReporter.Initialize(_state.StartDate, user);
                IsSynchronizationInProgress = true;
                state = Copy(_state);
            }

            SynchronizationStarted?.Invoke();
            SynchronizationStateChanged?.Invoke(state);
        }

        public void NotifySynchronizationFinished(bool hasSucceeded)
        {
            lock (_progressLock)
            {
                _state = null;
                _synchronizationStateReporter.Complete();
            }

            _ipcCommunicator.SendSynchronizationFinished(hasSucceeded);
            RaiseSynchronizationFinished(hasSucceeded);
        }

        public void NotifySynchronizationForcedByUser(User user)
        {
            IsSynchronizationForcedByUser = true;
            _ipcCommunicator.SendSynchronizationForcedByUser();
            SynchronizationForcedByUser?.Invoke();
        }

        public void NotifyDocumentContentDownloaded(long nro, long version)
        {
            _ipcCommunicator.SendDocumentContentDownloaded(nro, version);
            DocumentContentDownloaded?.Invoke(nro, version);
        }

        public void NotifyDocumentDetailsSynchronized()
        {
            Report(state => state.StageProgress++);
        }

        public void NotifyNewDocumentsAdded(int newDocumentsCount)
        {
            if (newDocumentsCount > 0)
            {
                Report(state => state.Stage = SynchronizationStage.NewDocuments);
            }

            _ipcCommunicator.SendNewDocumentsAdded();
            NewDocumentsAdded?.Invoke();
        }

        public void NotifySynchronizedDocumentsRangeChanged(int addedDocumentsCount)
        {
            Report(state => state.StageMaxProgress += addedDocumentsCount);
        }

        public void StartMonitoringProgress(User user)
        {
            _synchronizationStateMonitor.Monitor(user);
        }

        public void StopMonitoringProgress()
        {
            _synchronizationStateMonitor.Wait();
        }

        public void NotifyOfflineModeSet()
        {
            IsSynchronizationInProgress = false;
            SynchronizationStateChanged?.Invoke(new SynchronizationState { Stage = SynchronizationStage.Finished });
        }

        private void Report(Action<SynchronizationState> change)
        {
            SynchronizationState state;

            lock (_progressLock)
            {
                if (_state == null)
                {
                    return;
                }

                change(_state);

                if (_state.Stage == SynchronizationStage.WaitingForProcess)
                {
                    _state.Stage = SynchronizationStage.Documents;
                }

                _synchronizationStateReporter.Report(_state.Stage, _state.StageProgress, _state.StageMaxProgress);
                state = Copy(_state);
            }

            SynchronizationStateChanged?.Invoke(state);
        }

        private static SynchronizationState Copy(SynchronizationState state)
        {
            return new SynchronizationState
            {
                Stage = state.Stage,
                StageProgress = state.StageProgress,
                StageMaxProgress = state.StageMaxProgress,
                StartDate = state.StartDate,
                User = state.User
            };
        }

        private void RaiseMonitoredStateChanged(SynchronizationState state, bool hasFailed)
        {
            IsSynchronizationInProgress = state != null;

            if (hasFailed)
            {
                _logger.Debug("Monitored synchronization ended with an error.");
            }

            SynchronizationStateChanged?.Invoke(state);
        }

        private void RaiseSynchronizationFinished(bool hasSucceeded)
        {
            IsSynchronizationInProgress = false;
            IsSynchronizationForcedByUser = false;
            SynchronizationFinished?.Invoke(hasSucceeded);
        }
    }
}
