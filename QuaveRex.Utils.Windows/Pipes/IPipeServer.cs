/*
 * Listens on a named pipe, raising ArgumentsReceived for each received argument array.
 */
using System;

namespace QuaveRex.Utils.Windows.Pipes
{
    public interface IPipeServer : IDisposable
    {
        event Action<string[]> ArgumentsReceived;

        void Start(string pipeName);
    }
}
