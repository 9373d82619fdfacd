/*
 * Runs an action repeatedly on a long-running background task, waiting repeatInterval before each
 * run, until it is canceled or disposed. Start cancels any earlier loop, creates a fresh token
 * source and starts a new loop that captures that token. Cancel only signals the token, so a loop
 * blocked in WaitOne notices it after the current interval ends. Dispose also sets the reset event
 * to wake the loop at once, then waits for it. Exceptions from the action are logged and the loop
 * goes on.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Logger;

namespace QuaveRex.Logic.Utils
{
    internal class RepeatableTask : IDisposable
    {
        private readonly ILogger _logger;
        private Task _task;
        private bool _isCanceled;
        private readonly ManualResetEvent _syncResetEvent = new ManualResetEvent(false);
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();


        public RepeatableTask(ILogger logger)
        {
            _logger = logger;
        }

        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            // Setting the event wakes a loop blocked in WaitOne, so the Wait below does not sit
            // out the rest of the interval.
            _syncResetEvent.Set();
            _task?.Wait();
            _task?.Dispose();
            _cancellationTokenSource.Dispose();
            _syncResetEvent.Dispose();
        }

        public void Start(Action repeatableAction, TimeSpan repeatInterval)
        {
            if (!_isCanceled)
                Cancel();

            Initialize();

            var cancellationToken = _cancellationTokenSource.Token;
            _task = Task.Factory.StartNew(
                () =>
                {
                    // WaitOne returns true only once the event is set; on a timeout it returns
                    // false. With a 5 s interval, the first run comes 5 s after Start and each
                    // later run 5 s after the previous one ends.
                    while (!_syncResetEvent.WaitOne(repeatInterval) && !cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            repeatableAction.Invoke();
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex, "Repeatable task failed.");
                        }
                    }
                }, _cancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        public void Cancel()
        {
            _isCanceled = true;
            _cancellationTokenSource.Cancel();
        }

        private void Initialize()
        {
            _isCanceled = false;
            _syncResetEvent.Reset();
            _cancellationTokenSource = new CancellationTokenSource();
        }
    }
}
