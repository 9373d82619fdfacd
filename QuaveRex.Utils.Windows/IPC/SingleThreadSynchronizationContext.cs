using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace QuaveRex.Utils.Windows.IPC
{
    internal class SingleThreadSynchronizationContext : SynchronizationContext, IDisposable
    {
        private readonly AutoResetEvent _enqueuedActionMre;
        private readonly AutoResetEvent _actionExecutedMre;
        private readonly ManualResetEvent _dispatcherTaskMre;
        private readonly object _lockObject = new object();

        private Task _dispatcherTask;
        private Action _actionToExecute;
        private ExceptionDispatchInfo _actionException;

        public SingleThreadSynchronizationContext()
        {
            _enqueuedActionMre = new AutoResetEvent(false);
            _actionExecutedMre = new AutoResetEvent(false);
            _dispatcherTaskMre = new ManualResetEvent(false);

            InitializeDispatcherTask();
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            lock (_lockObject)
            {
                _actionToExecute = () => d(state);
                _enqueuedActionMre.Set();
                _actionExecutedMre.WaitOne();

                var actionException = _actionException;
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
            _dispatcherTaskMre.Set();
            _enqueuedActionMre.Set();
            _dispatcherTask.Wait();

            _dispatcherTaskMre.Dispose();
            _enqueuedActionMre.Dispose();
            _actionExecutedMre.Dispose();
        }

        private void InitializeDispatcherTask()
        {
            _dispatcherTask = Task.Factory.StartNew(delegate
            {
                while (!_dispatcherTaskMre.WaitOne(0))
                {
                    _enqueuedActionMre.WaitOne();
                    try
                    {
                        _actionToExecute?.Invoke();
                    }
                    catch (Exception exception)
                    {
                        _actionException = ExceptionDispatchInfo.Capture(exception);
                    }
                    _actionToExecute = null;
                    _actionExecutedMre.Set();
                }
            }, TaskCreationOptions.LongRunning);
        }
    }
}
