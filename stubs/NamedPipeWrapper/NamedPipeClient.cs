// Stands in for NamedPipeWrapper's NamedPipeClient<T> (package not served here): connects to a NamedPipeServer<T> in the
// background, retrying each given interval until connected or stopped, raises ServerMessage and Disconnected, and
// drops what is pushed while not connected.
using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace NamedPipeWrapper
{
    public class NamedPipeClient<T>
        where T : class
    {
        private const string ServerName = ".";

        private readonly string _pipeName;
        private readonly ManualResetEventSlim _connected = new ManualResetEventSlim(false);
        private NamedPipeConnection<T, T> _connection;
        private CancellationTokenSource _cancellation;
        private TimeSpan _retryInterval;

        public bool AutoReconnect { get; set; } = true;

        public event Action<NamedPipeConnection<T, T>, T> ServerMessage;
        public event Action<NamedPipeConnection<T, T>> Disconnected;
        public event Action<Exception> Error;

        public NamedPipeClient(string pipeName)
        {
            _pipeName = pipeName;
        }

        public void Start(TimeSpan retryInterval)
        {
            _retryInterval = retryInterval;
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            Task.Run(() => Connect(token));
        }

        public void WaitForConnection(TimeSpan timeout)
        {
            _connected.Wait(timeout);
        }

        public void PushMessage(T message)
        {
            var connection = _connection;
            if (connection != null && connection.IsConnected)
                connection.PushMessage(message);
        }

        public void Stop()
        {
            _cancellation?.Cancel();
            _connection?.Close();
        }

        private async Task Connect(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                var stream = new NamedPipeClientStream(ServerName, _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
                try
                {
                    await stream.ConnectAsync((int) _retryInterval.TotalMilliseconds, token);
                }
                catch (Exception exception) when (exception is TimeoutException || exception is System.IO.IOException)
                {
                    stream.Dispose();
                    await Task.Delay(exception is TimeoutException ? TimeSpan.Zero : _retryInterval, token).ContinueWith(_ => { });
                    continue;
                }
                catch (OperationCanceledException)
                {
                    stream.Dispose();
                    return;
                }

                var connection = new NamedPipeConnection<T, T>(stream);
                connection.ReceiveMessage += (sender, message) => ServerMessage?.Invoke(sender, message);
                connection.Disconnected += OnDisconnected;
                connection.Error += exception => Error?.Invoke(exception);

                _connection = connection;
                _connected.Set();
                connection.Open();
                return;
            }
        }

        private void OnDisconnected(NamedPipeConnection<T, T> connection)
        {
            _connected.Reset();
            Disconnected?.Invoke(connection);

            if (AutoReconnect && !_cancellation.IsCancellationRequested)
                Start(_retryInterval);
        }
    }
}
