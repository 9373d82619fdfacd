/*
 * Sends command-line arguments to another process over a local named pipe, one argument per line,
 * which matches the line-by-line reading in PipeServer.
 */
using System;
using System.IO;
using System.IO.Pipes;
using QuaveRex.Infrastructure.Logger;

namespace QuaveRex.Utils.Windows.Pipes
{
    public class PipeClient : IPipeClient
    {
        /// <summary>
        /// "." means the local machine.
        /// </summary>
        private const string PipeServerName = ".";
        private const int ConnectionTimeout = 200;

        private readonly ILogger _logger;

        public PipeClient(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.Create(GetType());
        }

        public void PassArgumentsToFirstInstance(string pipeName, string[] arguments)
        {
            using (NamedPipeClientStream stream = new NamedPipeClientStream(PipeServerName, pipeName, PipeDirection.Out, PipeOptions.Asynchronous))
            using (StreamWriter writer = new StreamWriter(stream))
            {
                // Waits at most 200 ms for a listening server. The timeout exception is not caught
                // here and reaches the caller.
                stream.Connect(ConnectionTimeout);

                foreach (var argument in arguments)
                    writer.WriteLine(argument);

                writer.Flush();

                _logger.Debug("Send {0} arguments ({1}) (pipe name: {2})", arguments.Length, string.Join(", ", arguments), pipeName);
                // WaitForPipeDrain is called only on Windows. It blocks until the reader has taken
                // all written bytes, before the using blocks close the stream.
                if (OperatingSystem.IsWindows())
                    stream.WaitForPipeDrain();
            }
        }
    }
}
