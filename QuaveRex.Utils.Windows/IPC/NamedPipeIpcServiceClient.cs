/*
 * Connects to the program's IPC named pipe as a client. It forwards server messages to the base
 * handler and logs pipe errors. The library's automatic reconnection is off. Instead, each
 * disconnect restarts the client with the same one-second timespan, unless Dispose has begun.
 */
using System;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils;
using NamedPipeWrapper;

namespace QuaveRex.Utils.Windows.IPC
{
    public class NamedPipeIpcServiceClient : NamedPipeIpcServiceBase
    {
        private static readonly TimeSpan PipeReconnectTimeout = new TimeSpan(0, 0, 1);
        private readonly NamedPipeClient<NamedPipeIpcMessageWrapper> _namedPipeClient;
        /// <summary>
        /// Set before stopping so that a disconnect during or after shutdown does not restart the
        /// client.
        /// </summary>
        private bool _isDisposing;

        public NamedPipeIpcServiceClient(ILoggerFactory loggerFactory, ISystemUser systemUser)
            : base(loggerFactory, systemUser)
        {
            _namedPipeClient = new NamedPipeClient<NamedPipeIpcMessageWrapper>(IpcNamedPipeName)
            {
                AutoReconnect = false
            };
            _namedPipeClient.ServerMessage += (connection, msg) => HandleIncomingMessage(msg);
            _namedPipeClient.Disconnected += Reconnect;
            _namedPipeClient.Error += error => { Logger.Error(error); };
            _namedPipeClient.Start(PipeReconnectTimeout);

            Logger.Debug("Named pipes client started.");
        }

        public override void WaitForConnection(TimeSpan timeout) => _namedPipeClient.WaitForConnection(timeout);

        public override void SendWrappedMessage(NamedPipeIpcMessageWrapper messageWrapper) =>
            _namedPipeClient.PushMessage(messageWrapper);

        public override void Dispose()
        {
            _isDisposing = true;
            _namedPipeClient.Stop();

            Logger.Debug("Named pipes client stopped.");
        }

        private void Reconnect(NamedPipeConnection<NamedPipeIpcMessageWrapper, NamedPipeIpcMessageWrapper> connection)
        {
            // Skips the restart if the connection already reports itself connected again.
            if (!_isDisposing && !connection.IsConnected)
            {
                _namedPipeClient.Start(PipeReconnectTimeout);
            }
        }
    }
}
