/*
 * Synchronizes one document, identified by Nro and Version, as a low-priority task that can run in
 * a parallel batch. Execute starts eight synchronizer downloads together and awaits them all. It
 * then saves every result inside one unit of work, marks the document as synchronized and notifies
 * listeners. Finished reports the outcome, and before an exception is rethrown it reports false.
 * No follow-up tasks are scheduled. The task counts as equivalent to another update or an
 * AddDocumentDetailsTask with the same Nro and Version.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.Synchronization;
namespace QuaveRex.Logic.Synchronization.Tasks
{
    internal class UpdateDocumentTask : ISynchronizationTask
    {
        private readonly ISynchronizerFactory _synchronizerFactory;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly DocumentBasicData _document;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;

        public SynchronizationTaskPriority Priority { get; } = SynchronizationTaskPriority.Low;

        public DocumentBasicData Document => _document;

        public event Action<bool> Finished;

        public bool IsSingle { get; } = true;

		/// <summary>
		/// Lets TasksQueueManager batch this task with up to three other parallel tasks.
		/// </summary>
		public bool IsParallel { get; } = true;

		public UpdateDocumentTask(ISynchronizerFactory synchronizerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            ISynchronizationNotificationsService synchronizationNotificationsService,
            DocumentBasicData document)
        {
            _document = document;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _synchronizerFactory = synchronizerFactory;
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        /// <summary>
        /// RunSynchronizers returns true whenever it returns at all, so the flag and notification
        /// happen only when nothing threw. On an exception they are skipped, Finished gets false
        /// and the exception reaches the caller.
        /// </summary>
        public async Task<bool> Execute(SynchronizationData synchronizationData)
        {
            try
            {
                var result = await RunSynchronizers(synchronizationData);

                SetSynchronizedFlagForDocuments();
                _synchronizationNotificationsService.NotifyDocumentDetailsSynchronized();

                Finished?.Invoke(result);
                return result;
            }
            catch
            {
                Finished?.Invoke(false);
                throw;
            }
        }

        /// <summary>
        /// Empty, so a successful run adds nothing to the queue.
        /// </summary>
        public IList<ISynchronizationTask> GetScheduledTasks()
        {
            return new List<ISynchronizationTask>();
        }

        /// <summary>
        /// Example: an update for Nro 5, Version 2 matches an update or add-details task with Nro
        /// 5, Version 2, but not one with Version 3. Any other task type never matches.
        /// </summary>
        public bool IsEquivalent(ISynchronizationTask task)
        {
            if (ReferenceEquals(this, task))
            {
                return true;
            }

            var otherTask = task as UpdateDocumentTask;
            var otherAddTask = task as AddDocumentDetailsTask;

            if (otherAddTask != null)
            {
                return otherAddTask.Document.Nro == _document.Nro && otherAddTask.Document.Version == _document.Version;
            }

            if (otherTask == null)
            {
                return false;
            }

            return otherTask._document.Nro == _document.Nro && otherTask._document.Version == _document.Version;
        }

        /// <summary>
        /// Grows the notified range of documents by one for each task put in the queue.
        /// </summary>
        public void OnEnqueued()
        {
            _synchronizationNotificationsService.NotifySynchronizedDocumentsRangeChanged(1);
        }

        private async Task<bool> RunSynchronizers(SynchronizationData synchronizationData)
        {
            var metadataSynchronizer = _synchronizerFactory.CreateDocumentMetadataSynchronizer();
            var documentContentSynchronizer = _synchronizerFactory.CreateDocumentContentSynchronizer();
            var documentTableOfContentsSynchronizer = _synchronizerFactory.CreateDocumentTableOfContentsSynchronizer();
            var fragmentedDocumentSynchronizer = _synchronizerFactory.CreateFragmentedDocumentSynchronizer();
            var documentHistorySynchronizer = _synchronizerFactory.CreateDocumentHistorySynchronizer();
            var thesisSynchronizer = _synchronizerFactory.CreateThesisSynchronizer();
            var commentaryTableOfContentsSynchronizer = _synchronizerFactory.CreateCommentaryTableOfContentsSynchronizer();
            var commentaryHistorySynchronizer = _synchronizerFactory.CreateCommentaryHistorySynchronizer();

            // Every download starts before any is awaited, so all eight run at the same time. If
            // one fails, its exception comes out of its await and no Save runs.
            var metadataSynchronizerTask = metadataSynchronizer.Download(_document, synchronizationData);
            var documentContentSynchronizerTask = documentContentSynchronizer.Download(_document, synchronizationData);
            var documentTableOfContentsSynchronizerTask = documentTableOfContentsSynchronizer.Download(_document, synchronizationData);
            var fragmentedDocumentSynchronizerTask = fragmentedDocumentSynchronizer.Download(_document, synchronizationData);
            var documentHistorySynchronizerTask = documentHistorySynchronizer.Download(_document, synchronizationData);
            var thesisSynchronizerTask = thesisSynchronizer.Download(_document, synchronizationData);
            var commentaryTableOfContentsSynchronizerTask = commentaryTableOfContentsSynchronizer.Download(_document.Copy(), synchronizationData);
            var commentaryHistorySynchronizerTask = commentaryHistorySynchronizer.Download(_document, synchronizationData);

            // Awaiting in a fixed order still waits for all eight, so every Result read below is
            // already complete.
            await metadataSynchronizerTask;
            await documentContentSynchronizerTask;
            await documentTableOfContentsSynchronizerTask;
            await fragmentedDocumentSynchronizerTask;
            await documentHistorySynchronizerTask;
            await thesisSynchronizerTask;
            await commentaryTableOfContentsSynchronizerTask;
            await commentaryHistorySynchronizerTask;

            // Saves run only after every download has finished, inside one unit of work that is
            // committed once, after the last Save.
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                metadataSynchronizer.Save(metadataSynchronizerTask.Result, synchronizationData);
                documentContentSynchronizer.Save(documentContentSynchronizerTask.Result, synchronizationData);
                documentTableOfContentsSynchronizer.Save(documentTableOfContentsSynchronizerTask.Result, synchronizationData);
                fragmentedDocumentSynchronizer.Save(fragmentedDocumentSynchronizerTask.Result, synchronizationData);
                documentHistorySynchronizer.Save(documentHistorySynchronizerTask.Result, synchronizationData);
                thesisSynchronizer.Save(thesisSynchronizerTask.Result, synchronizationData);
                commentaryTableOfContentsSynchronizer.Save(commentaryTableOfContentsSynchronizerTask.Result, synchronizationData);
                commentaryHistorySynchronizer.Save(commentaryHistorySynchronizerTask.Result, synchronizationData);
                unitOfWork.Commit();
            }

            return true;
        }

        /// <summary>
        /// Runs in a separate unit of work, after the synchronizer results have been committed.
        /// </summary>
        private void SetSynchronizedFlagForDocuments()
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                unitOfWork.DocumentRepository.SaveSynchronizationFlag(_document.Nro, _document.Version, true);
                unitOfWork.Commit();
            }
        }
    }
}
