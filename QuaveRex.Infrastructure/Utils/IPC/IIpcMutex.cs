/*
 * Disposable named IPC mutex: TakeOwnership can optionally wait, and IsAbandoned reports an
 * abandoned mutex.
 */
using System;

namespace QuaveRex.Infrastructure.Utils.IPC
{
    public interface IIpcMutex : IDisposable
    {
        bool IsOwned { get; }
        bool IsAbandoned { get; }
        string Name { get; }

        bool TakeOwnership(bool wait = false);
        void Release();
    }
}
