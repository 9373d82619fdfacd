/*
 * Polls the stored synchronization state once a second on a background task and passes each state
 * to StateChanged, so a listener can follow a synchronization it is not running. Polling stops
 * when no state is stored, a state exists but nobody holds the sync mutex, the state belongs to
 * another user, an exception occurs, or Wait sets the event. Every stop ends with one
 * StateChanged(null, error) call. Only one polling task runs at a time, and Wait and Dispose stop
 * it and block until it ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils.IPC;
namespace QuaveRex.Logic.Synchronization.ServiceLogic
{
    internal class SynchronizationStateMonitor : IDisposable
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ILogger _logger;
        private readonly IIpcMutexFactory _mutexFactory;

        /// <summary>
        /// Non-null while a polling task runs; the task sets it back to null as its last step,
        /// which lets Monitor start again.
        /// </summary>
        private Task _reportTask;

        /// <summary>
        /// Set to stop polling; WaitOne(1000) on it both spaces the polls a second apart and ends
        /// the loop.
        /// </summary>
        private readonly ManualResetEvent _reportMre = new ManualResetEvent(false);

        public event Action<SynchronizationState, bool> StateChanged;

        public SynchronizationStateMonitor(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, IIpcMutexFactory mutexFactory)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _logger = loggerFactory.Create(typeof(SynchronizationStateMonitor));
            _mutexFactory = mutexFactory;
        }

        /// <summary>
        /// Does nothing while a task is running, even when user differs from the one being
        /// monitored.
        /// </summary>
        public void Monitor(User user)
        {
            if (_reportTask != null)
            {
                _logger.Debug("Report task is not null.");
                return;
            }

            // Wait leaves the event set, and without this reset WaitOne would return true at once,
            // so the loop would end at once with StateChanged(null, false).
            _reportMre.Reset();
            _reportTask = Task.Run(() =>
            {
                _logger.Debug("Report task started.");
                bool error = false;

                // WaitOne returns false after the one-second timeout and true once the event is
                // set, so the first poll happens only after a second.
                while (!_reportMre.WaitOne(1000))
                {
                    try
                    {
                        var state = GetOutgoingSynchronizationState();

                        // A stored state while the sync mutex can be taken means no process is
                        // synchronizing, so it is reported as an error.
                        if (state != null && !CheckIfOutgoingSynchronizationExists())
                        {
                            _logger.Debug("ReportOutgoingSynchronization: sync mutex is not owned by anyone.");
                            error = true;
                            break;
                        }

                        if (state == null)
                        {
                            _logger.Debug("ReportOutgoingSynchronization: No state.");
                            break;
                        }

                        // A state owned by a different user than the one passed to Monitor ends
                        // polling with an error.
                        if (state.User.Id != user.Id)
                        {
                            _logger.Debug("ReportOutgoingSynchronization: invalid user.");
                            error = true;
                            break;
                        }

                        StateChanged?.Invoke(state, false);
                    }
                    catch (Exception exception)
                    {
                        _logger.Error(exception, "Error while reporting outgoing synchronization.");
                        error = true;
                        break;
                    }
                }

                // Raised on every exit. The error flag is false after an empty state or a stop
                // signal, and true otherwise.
                StateChanged?.Invoke(null, error);
                _reportTask = null;
                _logger.Debug("ReportOutgoingSynchronization: task completed.");
            });
        }

        /// <summary>
        /// With no running task this only sets the event, which the next Monitor call resets.
        /// </summary>
        public void Wait()
        {
            _reportMre.Set();
            _reportTask?.Wait();
        }

        public void Dispose()
        {
            Wait();
            _reportMre.Dispose();
        }

        private SynchronizationState GetOutgoingSynchronizationState()
        {
            using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                return unitOfWork.SynchronizationStateRepository.Get();
            }
        }

        /// <summary>
        /// True when TakeOwnership fails, meaning another holder has the synchronization mutex.
        /// </summary>
        private bool CheckIfOutgoingSynchronizationExists()
        {
            using (var mutex = _mutexFactory.OpenSynchronization())
            {
                return mutex.TakeOwnership(false) == false;
            }
        }
    }
}
