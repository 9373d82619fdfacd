/*
 * Synchronizes the detailed content of one document as a single high-priority queue task. Execute
 * runs four synchronizers on the document in a fixed order, saves its synchronized flag in a unit
 * of work, and then notifies and raises Finished with true. Any exception raises Finished with
 * false and is rethrown to the caller. Equivalence with other tasks depends on document number and
 * version, and enqueueing reports one more document in the synchronized range.
 */
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logic.Synchronization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DocumentBasicData = QuaveRex.Infrastructure.Logic.Synchronization.DocumentBasicData;

namespace QuaveRex.Logic.Synchronization.Tasks
{
    internal class AddDocumentDetailsTask : ISynchronizationTask
    {
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private readonly ISynchronizerFactory _synchronizerFactory;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly DocumentBasicData _document;
        public event Action<bool> Finished;
        public DocumentBasicData Document => _document;
        public SynchronizationTaskPriority Priority { get; } = SynchronizationTaskPriority.High;
        public bool IsSingle { get; } = true;
        public bool IsParallel { get; } = true;

        public AddDocumentDetailsTask(ISynchronizerFactory synchronizerFactory, IUnitOfWorkFactory unitOfWorkFactory, DocumentBasicData document, ISynchronizationNotificationsService synchronizationNotificationsService)
        {
            _synchronizerFactory = synchronizerFactory;
            _unitOfWorkFactory = unitOfWorkFactory;
            _document = document;
            _synchronizationNotificationsService = synchronizationNotificationsService;
        }

        public async Task<bool> Execute(SynchronizationData synchronizationData)
        {
            try
            {
                if (_document != null)
                {
                    await RunSynchronizers(synchronizationData);
                }

                SetSynchronizedFlagForDocuments();
                
                _synchronizationNotificationsService.NotifyDocumentDetailsSynchronized();
                // Finished fires only after the flag has been committed and the notification sent.
                Finished?.Invoke(true);
                return true;
            }
            catch (Exception)
            {
                // Raised on every failure path before rethrowing, including cancellation, because
                // the OperationCanceledException from ThrowIfCancellationRequested is caught here
                // too.
                Finished?.Invoke(false);
                throw;
            }
        }

        public IList<ISynchronizationTask> GetScheduledTasks()
        {
            // This task produces no follow-up tasks.
            return new List<ISynchronizationTask>();
        }

        public bool IsEquivalent(ISynchronizationTask task)
        {
            if (this == task)
            {
                return true;
            }

            var addTask = task as AddDocumentDetailsTask;
            var updateTask = task as UpdateDocumentTask;

            // An UpdateDocumentTask for the same number and version also counts as equivalent; for
            // example, Nro 5 version 2 matches an update of Nro 5 version 2 but not one of version
            // 3.
            if (updateTask != null)
                return updateTask.Document.Nro == _document.Nro && updateTask.Document.Version == _document.Version;

            if (addTask == null)
            {
                return false;
            }

            // Another AddDocumentDetailsTask matches on the same pair; any other task type gives
            // false.
            return addTask._document.Nro == _document.Nro && addTask._document.Version == _document.Version;
        }

        public void OnEnqueued()
        {
            _synchronizationNotificationsService.NotifySynchronizedDocumentsRangeChanged(1);
        }

        private async Task RunSynchronizers(SynchronizationData synchronizationData)
        {
            var synchronizers = new List<ISynchronizer>
            {
                _synchronizerFactory.CreateDocumentTableOfContentsSynchronizer(),
                _synchronizerFactory.CreateFragmentedDocumentSynchronizer(),
                _synchronizerFactory.CreateDocumentHistorySynchronizer(),
                _synchronizerFactory.CreateThesisSynchronizer()
            };

            foreach (var synchronizer in synchronizers)
            {
                // Cancellation is checked before each synchronizer, so a canceled run goes no
                // further than the step already in progress.
                synchronizationData.CancellationToken.ThrowIfCancellationRequested();
                await synchronizer.Synchronize(_document, synchronizationData);
            }
        }

        private void SetSynchronizedFlagForDocuments()
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                // The flag is saved and committed in its own unit of work only after all four
                // synchronizers have completed without throwing.
                unitOfWork.DocumentRepository.SaveSynchronizationFlag(_document.Nro, _document.Version, isSynchronized: true);
                unitOfWork.Commit();
            }
        }
    }
}
