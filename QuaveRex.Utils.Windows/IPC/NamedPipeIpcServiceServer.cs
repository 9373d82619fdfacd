/*
 * Server side of the typed pipe messaging. Its constructor starts a NamedPipeServer on the
 * per-user pipe name, forwards each client message to the base class's dispatch and logs pipe
 * errors. Sending pushes the wrapper through that server. Waiting for a connection is not
 * supported here and throws.
 */
using System;
using QuaveRex.Infrastructure;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils;
using NamedPipeWrapper;

namespace QuaveRex.Utils.Windows.IPC
{
    public class NamedPipeIpcServiceServer : NamedPipeIpcServiceBase
    {
        private readonly NamedPipeServer<NamedPipeIpcMessageWrapper> _namedPipeServer;

        public NamedPipeIpcServiceServer(ILoggerFactory loggerFactory, ISystemUser systemUser)
            : base(loggerFactory, systemUser)
        {
            // IpcNamedPipeName is already set, because the base constructor runs first.
            _namedPipeServer = new NamedPipeServer<NamedPipeIpcMessageWrapper>(IpcNamedPipeName);

            _namedPipeServer.ClientMessage += delegate(NamedPipeConnection<NamedPipeIpcMessageWrapper, NamedPipeIpcMessageWrapper> connection, NamedPipeIpcMessageWrapper msg)
            {
                // The connection argument is ignored, so messages from every client go to the same
                // handlers.
                HandleIncomingMessage(msg);
            };

            _namedPipeServer.Error += delegate(Exception error)
            {
                Logger.Error(error);
            };

            // Started only after both event handlers are attached.
            _namedPipeServer.Start();
            Logger.Debug("Named pipes server started.");
        }

        public override void WaitForConnection(TimeSpan timeout)
        {
            throw new NotSupportedException("Not supported for server.");
        }

        public override void SendWrappedMessage(NamedPipeIpcMessageWrapper messageWrapper)
        {
            _namedPipeServer.PushMessage(messageWrapper);
        }

        public override void Dispose()
        {
            Logger.Debug("Named pipes server stopped.");
            _namedPipeServer.Stop();
        }
    }
}
