// Stands in for NamedPipeWrapper's NamedPipeServer<T> (package not served here): accepts any number of clients on
// one named pipe in the background, raises ClientMessage for what they send and pushes messages to all of them.
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace NamedPipeWrapper
{
    public class NamedPipeServer<T>
        where T : class
    {
        private readonly string _pipeName;
        private readonly List<NamedPipeConnection<T, T>> _connections = new List<NamedPipeConnection<T, T>>();
        private CancellationTokenSource _cancellation;

        public event Action<NamedPipeConnection<T, T>, T> ClientMessage;
        public event Action<Exception> Error;

        public NamedPipeServer(string pipeName)
        {
            _pipeName = pipeName;
        }

        public void Start()
        {
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            Task.Run(() => Listen(token));
        }

        public void PushMessage(T message)
        {
            foreach (var connection in GetConnections())
                connection.PushMessage(message);
        }

        public void Stop()
        {
            _cancellation?.Cancel();

            foreach (var connection in GetConnections())
                connection.Close();
        }

        private async Task Listen(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                var stream = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                    PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                try
                {
                    await stream.WaitForConnectionAsync(token);
                }
                catch (Exception exception)
                {
                    stream.Dispose();
                    if (!token.IsCancellationRequested)
                        Error?.Invoke(exception);
                    return;
                }

                var connection = new NamedPipeConnection<T, T>(stream);
                connection.ReceiveMessage += (sender, message) => ClientMessage?.Invoke(sender, message);
                connection.Disconnected += sender =>
                {
                    lock (_connections)
                        _connections.Remove(sender);
                };
                connection.Error += exception => Error?.Invoke(exception);

                lock (_connections)
                    _connections.Add(connection);
                connection.Open();
            }
        }

        private List<NamedPipeConnection<T, T>> GetConnections()
        {
            lock (_connections)
                return new List<NamedPipeConnection<T, T>>(_connections);
        }
    }
}
