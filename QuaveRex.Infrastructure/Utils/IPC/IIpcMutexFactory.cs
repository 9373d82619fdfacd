/*
 * Opens the three named IPC mutexes: user-context master, synchronization master and
 * synchronization.
 */
namespace QuaveRex.Infrastructure.Utils.IPC
{
    public interface IIpcMutexFactory
    {
        IIpcMutex OpenUserContextMaster();
        IIpcMutex OpenSynchronizationMaster();
        IIpcMutex OpenSynchronization();
    }
}
