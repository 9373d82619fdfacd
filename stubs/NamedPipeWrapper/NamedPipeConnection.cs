// Stands in for NamedPipeWrapper's NamedPipeConnection (package not served here): one connected pipe that reads and
// writes messages as length-prefixed UTF-8 JSON (the package used BinaryFormatter, gone from .NET); works on Linux too.
using System;
using System.IO;
using System.IO.Pipes;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace NamedPipeWrapper
{
    public class NamedPipeConnection<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        private readonly PipeStream _stream;
        private readonly object _writeLock = new object();
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private int _closed;

        internal event Action<NamedPipeConnection<TRead, TWrite>, TRead> ReceiveMessage;
        internal event Action<NamedPipeConnection<TRead, TWrite>> Disconnected;
        internal event Action<Exception> Error;

        public bool IsConnected => _closed == 0 && _stream.IsConnected;

        internal NamedPipeConnection(PipeStream stream)
        {
            _stream = stream;
        }

        internal void Open()
        {
            Task.Run(ReadLoop);
        }

        internal void PushMessage(TWrite message)
        {
            try
            {
                var body = JsonSerializer.SerializeToUtf8Bytes(message);
                lock (_writeLock)
                {
                    _stream.Write(BitConverter.GetBytes(body.Length));
                    _stream.Write(body);
                    _stream.Flush();
                }
            }
            catch (Exception exception) when (exception is IOException || exception is ObjectDisposedException || exception is InvalidOperationException)
            {
                Error?.Invoke(exception);
                Close();
            }
        }

        internal void Close()
        {
            if (Interlocked.Exchange(ref _closed, 1) == 1)
                return;

            _cancellation.Cancel();
            _stream.Dispose();
            Disconnected?.Invoke(this);
        }

        private async Task ReadLoop()
        {
            var lengthBuffer = new byte[sizeof(int)];
            try
            {
                while (true)
                {
                    await _stream.ReadExactlyAsync(lengthBuffer, _cancellation.Token);
                    var body = new byte[BitConverter.ToInt32(lengthBuffer)];
                    await _stream.ReadExactlyAsync(body, _cancellation.Token);
                    ReceiveMessage?.Invoke(this, JsonSerializer.Deserialize<TRead>(body));
                }
            }
            catch (Exception exception)
            {
                if (!(exception is EndOfStreamException) && !(exception is OperationCanceledException) && _closed == 0)
                    Error?.Invoke(exception);
            }

            Close();
        }
    }
}
