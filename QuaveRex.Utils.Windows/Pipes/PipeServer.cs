/*
 * Receives argument lists from PipeClient. It listens on a single-instance inbound named pipe,
 * reads lines until the client closes its end, and raises ArgumentsReceived with them. After each
 * connection, successful or failed, it disposes the stream and starts a fresh one on the same
 * name, so clients are served one at a time until Dispose is called from outside. _isDisposed also
 * means "not running"; it starts true so that the first Start passes its guard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using QuaveRex.Infrastructure.Logger;

namespace QuaveRex.Utils.Windows.Pipes
{
    public class PipeServer : IPipeServer
    {
        public event Action<string[]> ArgumentsReceived;

        /// <summary>
        /// With one instance allowed, only one stream under this name can be listening at a time.
        /// </summary>
        private const int MaxNumberOfServerInstances = 1;

        private string _pipeName;
        private NamedPipeServerStream _pipeServerStream;
        private bool _isDisposed = true;

        private readonly ILogger _logger;
        
        public PipeServer(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.Create(GetType());
        }

        public void Start(string pipeName)
        {
            // Start while already running is ignored and keeps the current pipe name.
            if (!_isDisposed)
                return;

            _pipeName = pipeName;
            _isDisposed = false;

            _pipeServerStream = CreatePipeServerStream();
            // The stream itself is passed as async state, so the callback finishes the wait on the
            // stream that started it, not on whatever _pipeServerStream holds by then.
            _pipeServerStream.BeginWaitForConnection(ReceiveDataFromPipeServer, _pipeServerStream);
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;
            
            _isDisposed = true;
            _pipeServerStream.Close();
            _pipeServerStream.Dispose();
        }

        private NamedPipeServerStream CreatePipeServerStream()
        {
            return new NamedPipeServerStream(_pipeName, PipeDirection.In, MaxNumberOfServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        private void ReceiveDataFromPipeServer(IAsyncResult asyncResult)
        {
            using (NamedPipeServerStream server = (NamedPipeServerStream)asyncResult.AsyncState)
            using (StreamReader reader = new StreamReader(server))
            {
                try
                {
                    // If an outside Dispose closed the stream, this throws. _isDisposed is then
                    // true, so the catch neither logs nor restarts.
                    server.EndWaitForConnection(asyncResult);

                    List<string> receivedArguments = new List<string>();

                    // Each line becomes one argument, and reading stops when the client closes its
                    // end.
                    while (reader.EndOfStream == false)
                        receivedArguments.Add(reader.ReadLine());

                    _logger.Debug("Received {0} arguments ({1}) (pipe name: {2})", receivedArguments.Count, string.Join(", ", receivedArguments), _pipeName);

                    // Handlers run on the thread that completes the async wait, not on the thread
                    // that called Start.
                    RaiseArgumentsReceived(receivedArguments.ToArray());

                    // Dispose sets _isDisposed, which lets the following Start pass its guard and
                    // open a new stream.
                    Dispose();
                    Start(_pipeName);
                }
                catch (Exception exception)
                {
                    if (!_isDisposed)
                    {
                        _logger.Error(exception);
                        Dispose();
                        Start(_pipeName);
                    }
                }
            }
        }

        private void RaiseArgumentsReceived(string[] arguments)
        {
            ArgumentsReceived?.Invoke(arguments);
        }
    }
}
