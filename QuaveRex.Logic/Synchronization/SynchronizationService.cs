/*
 * Runs background document synchronization for the logged-in user and coordinates it across
 * processes through a mutex, so only the instance that currently holds master status enqueues
 * work. Two repeating timers feed a shared task queue. Every 15 seconds one adds a basic-data
 * task; on a configurable minute interval the other adds an update task, preceded by a short sync.
 * A long-running loop wakes every 5 seconds, tries to take the mutex, and then either starts
 * progress monitoring or drains the queue between Prepare and Finish. Those two set up and tear
 * down the per-run cancellation source, event subscriptions and notifications. Cancel can arrive
 * from several threads and is serialized against Finish through a lock.
 */
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Infrastructure.Utils.IPC;
using QuaveRex.Logic.Synchronization.ServiceLogic;
using QuaveRex.Logic.Synchronization.Tasks;
using QuaveRex.Logic.Utils;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QuaveRex.Logic.Synchronization
{
    internal class SynchronizationService : ISynchronizationService, IDisposable
    {
        private static readonly TimeSpan ShortSynchronizationInterval = new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: 15);
        private static readonly TimeSpan QueueTimeout = new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: 5);
        private const int FullSynchronizationMinutesInterval = 15;

        private readonly IUserContext _userContext;
        private readonly IGlobalSettingsManager _globalSettingsManager;
        private readonly ILogger _logger;
        private readonly MutexSynchronizer _mutexSynchronizer;
        private readonly TasksQueueManager _tasksQueueManager;
        private readonly ISynchronizationTaskFactory _synchronizationTaskFactory;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private readonly ITelreRexServiceStatusMonitor _telreRexServiceStatusMonitor;
        /// <summary>
        /// Signaled only by Dispose; until then every WaitOne times out and the queue loop keeps
        /// polling.
        /// </summary>
        private readonly ManualResetEvent _queueMre = new ManualResetEvent(false);
        /// <summary>
        /// Guards _cancellationTokenSource so that Cancel, reached from timer and event threads,
        /// never cancels a source that Finish has just disposed.
        /// </summary>
        private readonly object _cancellationLock = new object();
        private Task _queueTask;
        private RepeatableTask _shortSyncTask;
        private RepeatableTask _fullSyncTask;

        /// <summary>
        /// Prepare captures _startDate, _user and _session at the start of each run and hands them
        /// to the queue handler, so a run works with one user and session even if the context
        /// changes meanwhile.
        /// </summary>
        private DateTime _startDate;
        private User _user;
        private Session _session;
        /// <summary>
        /// Non-null only between Prepare and Finish, so Cancel affects only an active run.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public SynchronizationService(ILoggerFactory loggerFactory,
                                      IIpcMutexFactory mutexFactory,
                                      ISynchronizationTaskFactory synchronizationTaskFactory,
                                      IGlobalSettingsManager globalSettingsManager,
                                      IUserContext userContext,
                                      ISynchronizationNotificationsService synchronizationNotificationsService,
                                      ITelreRexServiceStatusMonitor telreRexServiceStatusMonitor)
        {
            _userContext = userContext;
            _globalSettingsManager = globalSettingsManager;
            _synchronizationTaskFactory = synchronizationTaskFactory;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _telreRexServiceStatusMonitor = telreRexServiceStatusMonitor;
            _logger = loggerFactory.Create(GetType());
            _mutexSynchronizer = new MutexSynchronizer(mutexFactory, loggerFactory);
            _tasksQueueManager = new TasksQueueManager(loggerFactory);

            InitializeQueue();
            InitializeShortSynchronizationTask();
            InitializeFullSynchronizationTask();
            InitializeNotifications();
        }

        public void Dispose()
        {
            // Handlers are detached first so no notification can enqueue work or restart
            // monitoring while the service is torn down.
            _synchronizationNotificationsService.SynchronizationRequested -= EnqueueFullSynchronization;
            _synchronizationNotificationsService.SynchronizationReportRequested -= StartMonitoringProgress;
            _synchronizationNotificationsService.SynchronizationFinished -= StopMonitoringProgress;
            Cancel();
            // Setting the event makes WaitOne return true and ends the loop; Wait then blocks
            // until any run in progress has finished, which must happen before the event and task
            // are disposed because the loop still reads them.
            _queueMre.Set();
            _queueTask.Wait();
            _queueMre.Dispose();
            _queueTask.Dispose();
            _shortSyncTask.Dispose();
            _fullSyncTask.Dispose();
        }

        public void EnqueueShortSynchronization()
        {
            // Nothing is enqueued while offline (the online-mode setting counts as false when
            // unset) or while no user is logged in.
            if (!IsOnline() || !IsLoggedIn())
            {
                return;
            }

            // Master state is refreshed right before deciding, so only the current master adds the
            // basic-data task.
            _mutexSynchronizer.UpdateMasterState();

            if (_mutexSynchronizer.IsMaster)
            {
                _tasksQueueManager.Enqueue(_synchronizationTaskFactory.CreateAddDocumentsBasicDataTask());
            }
        }

        public void EnqueueFullSynchronization(bool isForced)
        {
            if (!IsOnline() || !IsLoggedIn())
            {
                return;
            }

            // Running the short sync first puts the basic-data task in the queue ahead of the
            // update task.
            EnqueueShortSynchronization();

            _mutexSynchronizer.UpdateMasterState();

            if (_mutexSynchronizer.IsMaster)
            {
                _tasksQueueManager.Enqueue(_synchronizationTaskFactory.CreateUpdateDocumentsTask());

                if (isForced)
                {
                    _synchronizationNotificationsService.NotifySynchronizationForcedByUser(_userContext.User);
                }
            }
            else
            {
                // A non-master instance enqueues nothing and instead passes the request, with its
                // forced flag, to the notification service.
                _synchronizationNotificationsService.NotifySynchronizationStartRequested(isForced);
            }
        }

        public void Cancel()
        {
            // Signals the active run, if any, and then empties the queue so pending tasks are
            // dropped too; reached from Dispose, user-context and connection events, and
            // connection errors.
            lock (_cancellationLock)
            {
                _cancellationTokenSource?.Cancel();
            }

            _tasksQueueManager.Clear();
        }

        private void InitializeQueue()
        {
            // StartNew with an async lambda yields a Task<Task>; Unwrap makes _queueTask complete
            // only when the loop itself exits, not at its first await, which Dispose's Wait relies
            // on.
            _queueTask = Task.Factory.StartNew(async () =>
            {
                // WaitOne returns false on each 5-second timeout, so the body runs about every 5
                // seconds until Dispose signals the event.
                while (!_queueMre.WaitOne(QueueTimeout))
                {
                    try
                    {
                        _logger.Debug("Queue woke up.");
                        _mutexSynchronizer.TryOwn();
                        _logger.Debug($"IsMaster: {_mutexSynchronizer.IsMaster}, CanReport: {_mutexSynchronizer.CanReport}, ShouldSynchronize: {_mutexSynchronizer.ShouldSynchronize}, IsEmpty: {_tasksQueueManager.IsEmpty}.");

                        // When CanReport holds, this instance only monitors progress; it runs
                        // tasks only when CanReport is false and ShouldSynchronize holds.
                        if (_mutexSynchronizer.CanReport)
                        {
                            _synchronizationNotificationsService.StartMonitoringProgress(_userContext.User);
                        }
                        else if (_mutexSynchronizer.ShouldSynchronize)
                        {
                            // An empty queue releases the mutex at once, so it is not held while
                            // idle.
                            if (_tasksQueueManager.IsEmpty)
                            {
                                _mutexSynchronizer.Release();
                                continue;
                            }

                            var result = false;

                            try
                            {
                                // Prepare must run first because it creates the cancellation
                                // source whose token Handle reads, and it captures the start date,
                                // user and session.
                                Prepare();
                                result = await _tasksQueueManager.Handle(_startDate, _cancellationTokenSource.Token, _user, _session);
                            }
                            catch (AggregateException ae)
                            {
                                result = false;
                                ae = ae.Flatten();

                                // The run counts as canceled only when every flattened inner
                                // exception is exactly OperationCanceledException; a derived type
                                // such as TaskCanceledException falls through to the failure
                                // branches.
                                if (ae.InnerExceptions.All(e => e.GetType() == typeof(OperationCanceledException)))
                                {
                                    _logger.Debug("Synchronization canceled.");
                                }
                                else
                                {
                                    // A connection error anywhere among the inner exceptions
                                    // cancels the run; otherwise only the first inner exception is
                                    // logged.
                                    var apiExc = ae.InnerExceptions.FirstOrDefault(e => e is ApiException a && a.ErrorCode == ApiErrorCode.ConnectionError);

                                    if (apiExc != null)
                                    {
                                        _logger.Error(apiExc, "Synchronization canceled due to connectivity issues.");
                                        SwitchToOfflineModeOnConnectivityError();
                                    }
                                    else
                                    {
                                        _logger.Error(ae.InnerException, "Synchronization failed.");
                                    }
                                }
                            }
                            catch (OperationCanceledException)
                            {
                                // Cancellation leaves result false, so Finish reports the run as
                                // unsuccessful.
                                _logger.Debug("Synchronization canceled.");
                            }
                            catch (ApiException apiExc)
                            {
                                result = false;

                                if (apiExc.ErrorCode == ApiErrorCode.ConnectionError)
                                {
                                    _logger.Error(apiExc, "Synchronization canceled due to connectivity issues.");
                                    SwitchToOfflineModeOnConnectivityError();
                                }
                                else
                                {
                                    _logger.Error(apiExc, "Synchronization failed.");
                                }
                            }
                            catch (Exception ex)
                            {
                                result = false;
                                _logger.Error(ex, "Synchronization failed.");
                            }
                            finally
                            {
                                _logger.Debug("Finishing synchronization.");
                                // The finally releases the mutex and calls Finish on every path,
                                // cancellation and failure included, so the next wake-up can take
                                // the mutex again and the handlers attached in Prepare are
                                // removed.
                                _mutexSynchronizer.Release();
                                Finish(result);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The outer catch keeps the loop alive after errors outside a run, for
                        // example from TryOwn or from starting progress monitoring.
                        _logger.Error(ex, "Unspecified error during synchronization process.");
                    }
                }
            }, TaskCreationOptions.LongRunning).Unwrap();
        }

        private void InitializeShortSynchronizationTask()
        {
            _shortSyncTask = new RepeatableTask(_logger);
            _shortSyncTask.Start(EnqueueShortSynchronization, ShortSynchronizationInterval);
        }

        private void InitializeFullSynchronizationTask()
        {
            // The interval is read in minutes from a global setting and defaults to 15; the
            // TimeSpan constructor normalizes, so 90 minutes gives 1:30:00.
            var fullSyncMinutes = _globalSettingsManager.Get(SettingKey.Global.FullSynchronizationInterval, FullSynchronizationMinutesInterval);
            var fullSyncInterval = new TimeSpan(days: 0, hours: 0, minutes: fullSyncMinutes, seconds: 0);
            _fullSyncTask = new RepeatableTask(_logger);
            _fullSyncTask.Start(() => EnqueueFullSynchronization(isForced: false), fullSyncInterval);
        }

        private void InitializeNotifications()
        {
            _synchronizationNotificationsService.SynchronizationRequested += EnqueueFullSynchronization;
            _synchronizationNotificationsService.SynchronizationReportRequested += StartMonitoringProgress;
            _synchronizationNotificationsService.SynchronizationFinished += StopMonitoringProgress;
        }

        private void StartMonitoringProgress()
            => _synchronizationNotificationsService.StartMonitoringProgress(_userContext.User);

        /// <summary>
        /// hasSucceeded is ignored; the parameter only fits the handler to the
        /// SynchronizationFinished event it is attached to.
        /// </summary>
        private void StopMonitoringProgress(bool hasSucceeded)
            => _synchronizationNotificationsService.StopMonitoringProgress();

        private void Prepare()
        {
            // The source is created before the offline check, so Handle always receives a usable
            // token even when the queue has just been cleared.
            _cancellationTokenSource = new CancellationTokenSource();

            // If the application has gone offline since the loop's check, the queue is cleared,
            // Handle then finds nothing queued, and the handlers below are not attached.
            if (!IsOnline())
            {
                _tasksQueueManager.Clear();
                _logger.Debug("Synchronization preparation cancelled - application is in offline mode.");
                return;
            }

            _startDate = DateTime.UtcNow;
            // While a run is active, a change of network connection mode or of user context
            // cancels it.
            _telreRexServiceStatusMonitor.NetworkConnectionModeChanged += CancelIfNoConnection;
            _userContext.ContextChanged += CancelOnUserContextChanged;

            _user = _userContext.User;
            _session = _userContext.Session;

            _synchronizationNotificationsService.NotifySynchronizationStarted(_user);
            _synchronizationNotificationsService.NotifySynchronizationReportRequested();
        }

        private void Finish(bool result)
        {
            _telreRexServiceStatusMonitor.NetworkConnectionModeChanged -= CancelIfNoConnection;
            _userContext.ContextChanged -= CancelOnUserContextChanged;
            lock (_cancellationLock)
            {
                // Disposing and nulling under the lock keeps a concurrent Cancel from touching a
                // disposed source.
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            _synchronizationNotificationsService.StopMonitoringProgress();
            _synchronizationNotificationsService.NotifySynchronizationFinished(result);
        }

        private void CancelOnUserContextChanged(UserContextChangeType changeType)
        {
            Cancel();
        }

        private void CancelIfNoConnection(NetworkConnectionMode request, NetworkConnectionMode result)
        {
            // An Unspecified result is ignored; any other resulting mode cancels the run,
            // whichever mode it is.
            if (result == NetworkConnectionMode.Unspecified)
            {
                return;
            }

            Cancel();
        }

        private void SwitchToOfflineModeOnConnectivityError()
        {
            // Only cancels the current run and clears the queue.
            Cancel();
        }

        private bool IsOnline()
            => _globalSettingsManager.Get(SettingKey.Global.OnlineMode, defaultValue: false);

        private bool IsLoggedIn()
            => _userContext.User != null;
    }
}
