using System;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    /// <summary>
    /// Provides sending notifications about synchronization progress.
    /// </summary>
    public interface ISynchronizationNotificationsService
    {
        /// <summary>
        /// Gets a value indicating whether the synchronization is in progress.
        /// </summary>
        bool IsSynchronizationInProgress { get; }

        /// <summary>
        /// Gets a value indicating whether the synchronization was forced by the user synchronization button.
        /// </summary>
        bool IsSynchronizationForcedByUser { get; }

        /// <summary>
        /// Occurs when <see cref="NotifySynchronizationStartRequested"/> was called.
        /// </summary>
        event Action<bool> SynchronizationRequested;

        /// <summary>
        /// Occurs when user requested to synchronization report.
        /// </summary>
        event Action SynchronizationReportRequested;

        /// <summary>
        /// Occurs when <see cref="NotifySynchronizationStarted"/> was called.
        /// </summary>
        event Action SynchronizationStarted;

        /// <summary>
        /// Occurs when state of the synchronization has been changed.
        /// </summary>
        event Action<SynchronizationState> SynchronizationStateChanged;

        /// <summary>
        /// Occurs when <see cref="NotifySynchronizationFinished"/> was called.
        /// </summary>
        event Action<bool> SynchronizationFinished;

        /// <summary>
        /// Occurs when <see cref="NotifyNewDocumentsAdded"/> was called.
        /// </summary>
        event Action NewDocumentsAdded;

        /// <summary>
        /// Occurs when content of the document has been downloaded.
        /// <see cref="NotifyDocumentContentDownloaded"/> was called.
        /// </summary>
        event Action<long, long> DocumentContentDownloaded;

        /// <summary>
        /// Occurs when synchronization was manually forced by user.
        /// </summary>
        event Action SynchronizationForcedByUser;
        
        /// <summary>
        /// Requests start of the synchronization. (doesn't start it)
        /// </summary>
        void NotifySynchronizationStartRequested(bool isForced);

        /// <summary>
        /// Notifies that user requested to open synchronization report.
        /// </summary>
        void NotifySynchronizationReportRequested();

        /// <summary>
        /// Notifies that the synchronization started.
        /// </summary>
        /// <param name="user">User who started synchronization</param>
        void NotifySynchronizationStarted(User user);

        /// <summary>
        /// Notifies that the synchronization finished.
        /// </summary>
        /// <param name="hasSucceeded">Indicates, whether the synchronization has succeeded or not.</param>
        void NotifySynchronizationFinished(bool hasSucceeded);

        /// <summary>
        /// Notifies that synchronization was manually forced by user using button.
        /// </summary>
        void NotifySynchronizationForcedByUser(User user);

        /// <summary>
        /// Notifies that document was synchronized by content synchronizer.
        /// </summary>
        void NotifyDocumentContentDownloaded(long nro, long version);

        /// <summary>
        /// Notifies that single document was synchronized using detail-mode synchronizer.
        /// </summary>
        void NotifyDocumentDetailsSynchronized();

        /// <summary>
        /// Notifies that new documents were added.
        /// </summary>
        /// <param name="newDocumentsCount">New documents count.</param>
        void NotifyNewDocumentsAdded(int newDocumentsCount);
        
        /// <summary>
        /// Notifies that set of synchronized documents has changed
        /// but no new documents has been added.
        /// </summary>
        /// <param name="addedDocumentsCount">Added documents count.</param>
        void NotifySynchronizedDocumentsRangeChanged(int addedDocumentsCount);
        
        /// <summary>
        /// Starts monitoring progress of the synchronization.
        /// </summary>
        void StartMonitoringProgress(User user);

        /// <summary>
        /// Stops monitoring progress of the synchronization.
        /// </summary>
        void StopMonitoringProgress();

        /// <summary>
        /// Notifies that application user has set offline mode.
        /// It can't be done directly by firing SynchronizationStateChanged event,
        /// because it would mess up with SynchronizationFinished event and break tasks queue
        /// </summary>
        void NotifyOfflineModeSet();
    }
}
