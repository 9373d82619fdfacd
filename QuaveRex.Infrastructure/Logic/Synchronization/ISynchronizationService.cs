namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    /// <summary>
    /// Service, that handles synchronisation process.
    /// </summary>
    public interface ISynchronizationService
    {
        /// <summary>
        /// Enqueue shorter synchronization process.
        /// </summary>
        void EnqueueShortSynchronization();
        
        /// <summary>
        /// Enqueue full synchronization process.
        /// </summary>
        /// <param name="isForced">Whether user requested synchronization explicitly.</param>
        void EnqueueFullSynchronization(bool isForced = false);
        
        /// <summary>
        /// Cancels synchronization, and releases resources.
        /// </summary>
        void Cancel();
    }
}
