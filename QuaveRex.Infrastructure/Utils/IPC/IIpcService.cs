using System;

namespace QuaveRex.Infrastructure.Utils.IPC
{
    public interface IIpcService : IDisposable
    {
        /// <summary>
        /// Block execution until communication with second application is not connected or timeout occurs.
        /// </summary>
        /// <param name="timeout"></param>
        void WaitForConnection(TimeSpan timeout);

        void SendMessage(object message);

        void RegisterHandler<T>(object recipient, Action<T> handler);

        void UnregisterHandler(object recipient);
    }
}
