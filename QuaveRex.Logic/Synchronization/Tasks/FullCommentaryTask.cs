/*
 * Runs the full-commentary synchronizer for one commentary as a lower-priority queue task, then
 * notifies that document details were synchronized. Success and failure are both reported through
 * Finished, failures are rethrown, and no follow-up tasks are produced. Another FullCommentaryTask
 * is equivalent when it targets the same commentary number and version, and enqueueing counts one
 * more document in the synchronized range.
 */
using QuaveRex.Infrastructure.Logic.Synchronization;
using DocumentBasicData = QuaveRex.Infrastructure.Logic.Synchronization.DocumentBasicData;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuaveRex.Logic.Synchronization.Tasks
{
    internal class FullCommentaryTask : ISynchronizationTask
    {
        private readonly ISynchronizerFactory _synchronizerFactory;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private readonly DocumentBasicData _commentary;
        public event Action<bool> Finished;
        public SynchronizationTaskPriority Priority { get; } = SynchronizationTaskPriority.Lower;
        public bool IsParallel { get; } = true;
        public bool IsSingle { get; }

        public FullCommentaryTask(ISynchronizerFactory synchronizerFactory, DocumentBasicData commentary, ISynchronizationNotificationsService synchronizationNotificationsService)
        {
            _synchronizerFactory = synchronizerFactory;
            _commentary = commentary;
            _synchronizationNotificationsService = synchronizationNotificationsService;
        }

        public async Task<bool> Execute(SynchronizationData synchronizationData)
        {
            try
            {
                var synchronizer = _synchronizerFactory.CreateFullCommentarySynchronizer();
                await synchronizer.Synchronize(_commentary, synchronizationData);
                _synchronizationNotificationsService.NotifyDocumentDetailsSynchronized();
                Finished?.Invoke(true);
                return true;
            }
            catch (Exception)
            {
                // Raised for any failure, cancellation included, before the exception is rethrown.
                Finished?.Invoke(false);
                throw;
            }
        }

        public IList<ISynchronizationTask> GetScheduledTasks()
        {
            return new List<ISynchronizationTask>();
        }

        public bool IsEquivalent(ISynchronizationTask task)
        {
            if (this == task)
            {
                return true;
            }

            // Any other task type never matches, even AddDocumentDetailsTask for the same
            // document.
            if (!(task is FullCommentaryTask other))
            {
                return false;
            }

            // For example, Nro 7 version 1 matches another task for Nro 7 version 1 but not one
            // for Nro 7 version 2.
            return other._commentary.Nro == _commentary.Nro && other._commentary.Version == _commentary.Version;
        }

        public void OnEnqueued()
        {
            _synchronizationNotificationsService.NotifySynchronizedDocumentsRangeChanged(addedDocumentsCount: 1);
        }
    }
}
