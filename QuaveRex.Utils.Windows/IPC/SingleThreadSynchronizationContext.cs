/*
 * A synchronization context that runs each Send callback on one dedicated long-running task, so
 * callers on any thread have their work done on that same thread. Send hands over one action at a
 * time under a lock, wakes the dispatcher and blocks until the action finishes. An exception from
 * the action is rethrown to the caller with its original stack trace. Post is not supported.
 * Dispose sets a stop flag, wakes the loop, waits for it to exit and then frees the events.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace QuaveRex.Utils.Windows.IPC
{
    internal class SingleThreadSynchronizationContext : SynchronizationContext, IDisposable
    {
        private readonly AutoResetEvent _actionEnqueuedEvent;
        private readonly AutoResetEvent _actionExecutedEvent;
        private readonly ManualResetEvent _dispatcherTaskMre;
        private readonly object _lockObject = new object();

        private Task _dispatcherTask;
        private Action _actionToExecute;
        private ExceptionDispatchInfo _actionException;

        public SingleThreadSynchronizationContext()
        {
            _actionEnqueuedEvent = new AutoResetEvent(false);
            _actionExecutedEvent = new AutoResetEvent(false);
            _dispatcherTaskMre = new ManualResetEvent(false);

            InitializeDispatcherTask();
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            // The lock guards the single _actionToExecute slot, so only one Send is in flight and
            // other callers wait their turn.
            lock (_lockObject)
            {
                _actionToExecute = () => d(state);
                _actionEnqueuedEvent.Set();
                // Waits for the dispatcher to signal that it is done. A callback that called Send
                // on this same context would wait on its own thread and never return.
                _actionExecutedEvent.WaitOne();

                var actionException = _actionException;
                // The captured exception is cleared before it is rethrown, so it cannot surface
                // again from a later Send.
                _actionException = null;
                actionException?.Throw();
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            // The stop flag is set before the loop is woken. The woken iteration finds no action
            // and signals done, and the next check of the while condition exits, which lets Wait
            // return.
            _dispatcherTaskMre.Set();
            _actionEnqueuedEvent.Set();
            _dispatcherTask.Wait();

            _dispatcherTaskMre.Dispose();
            _actionEnqueuedEvent.Dispose();
            _actionExecutedEvent.Dispose();
        }

        private void InitializeDispatcherTask()
        {
            _dispatcherTask = Task.Factory.StartNew(delegate
            {
                // The stop flag is polled with a zero timeout once per iteration, before blocking
                // for the next action.
                while (!_dispatcherTaskMre.WaitOne(0))
                {
                    _actionEnqueuedEvent.WaitOne();
                    try
                    {
                        _actionToExecute?.Invoke();
                    }
                    catch (Exception exception)
                    {
                        _actionException = ExceptionDispatchInfo.Capture(exception);
                    }
                    // Cleared so that a wake without a new action, such as the one from Dispose,
                    // does not run the previous action again.
                    _actionToExecute = null;
                    _actionExecutedEvent.Set();
                }
            }, TaskCreationOptions.LongRunning);
        }
    }
}
