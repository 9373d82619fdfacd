/*
 * Checks documents already held locally and schedules updates for those that are outdated. Execute
 * first removes orphaned documents, then merges briefcase and history entries into one
 * de-duplicated list and derives two results from it: outdated documents, and outdated
 * commentaries split into partial and full synchronization. GetScheduledTasks needs those results,
 * so it must run after a successful Execute. The scheduled history-and-briefcase task always comes
 * last.
 */
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Logic.Synchronization.Synchronizers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QuaveRex.Logic.Synchronization.Tasks
{
    internal class UpdateDocumentsTask : ISynchronizationTask
    {
        private readonly SynchronizationTaskFactory _synchronizationTaskFactory;
        private readonly DocumentCleaner _documentCleaner;
        private readonly IOutdatedDocumentsSource _outdatedDocumentsSource;
        private readonly IExistingDocumentsSource _existingDocumentsSource;
        private readonly IOutdatedCommentariesSource _outdatedCommentariesSource;

        /// <summary>
        /// Outdated documents found by Execute; each becomes one UpdateDocumentTask.
        /// </summary>
        private IList<DocumentBasicData> _documents;
        /// <summary>
        /// Provides both ToPartialSynchronization, handled by ordinary update tasks, and
        /// ToFullSynchronization, handled by full commentary tasks.
        /// </summary>
        private OutdatedCommentaries _outdatedCommentaries;

        public SynchronizationTaskPriority Priority { get; } = SynchronizationTaskPriority.Medium;
        public bool IsSingle { get; } = true;
        public bool IsParallel { get; }

        public event Action<bool> Finished;

        public UpdateDocumentsTask(SynchronizationTaskFactory synchronizationTaskFactory, DocumentCleaner documentCleaner, IOutdatedDocumentsSource outdatedDocumentsSource,
            IExistingDocumentsSource existingDocumentsSource, IOutdatedCommentariesSource outdatedCommentariesSource)
        {
            _synchronizationTaskFactory = synchronizationTaskFactory;
            _documentCleaner = documentCleaner;
            _outdatedDocumentsSource = outdatedDocumentsSource;
            _existingDocumentsSource = existingDocumentsSource;
            _outdatedCommentariesSource = outdatedCommentariesSource;
        }

        public async Task<bool> Execute(SynchronizationData synchronizationData)
        {
            try
            {
                // Cleaning runs before existing documents are read, so the combined list is built
                // from what remains after cleanup.
                _documentCleaner.CleanOrphanedDocuments(synchronizationData);
                var existingDocs = await _existingDocumentsSource.GetDocuments(synchronizationData);
                // A document in both the briefcase and the history is merged into one entry by
                // DistinctByNroAndVersion, so it is checked and updated only once.
                var documents = existingDocs.Briefcase.Concat(existingDocs.History).DistinctByNroAndVersion().ToList();
                _documents = _outdatedDocumentsSource.GetDocuments(synchronizationData, documents);
                // Both sources receive the same merged list.
                _outdatedCommentaries = _outdatedCommentariesSource.GetDocuments(synchronizationData, documents);

                Finished?.Invoke(true);
                return true;
            }
            catch (Exception)
            {
                Finished?.Invoke(false);
                throw;
            }
        }

        /// <summary>
        /// Order: outdated documents, then partially outdated commentaries using the same update
        /// task, then fully outdated commentaries, then one history-and-briefcase task.
        /// </summary>
        public IList<ISynchronizationTask> GetScheduledTasks()
        {
            var tasks = new List<ISynchronizationTask>();

            tasks.AddRange(CreateUpdateDocumentTask(_documents));
            tasks.AddRange(CreateUpdateDocumentTask(_outdatedCommentaries.ToPartialSynchronization));
            tasks.AddRange(CreateFullCommentaryTask());
            tasks.Add(CreateUpdateHistoryAndBriefcaseTask());

            return tasks;
        }

        public bool IsEquivalent(ISynchronizationTask task) => task.GetType() == GetType();

        public void OnEnqueued()
        {
            //nothing
        }
        /// <summary>
        /// Shared by plain documents and partially outdated commentaries; an empty input gives an
        /// empty list.
        /// </summary>
        private IList<ISynchronizationTask> CreateUpdateDocumentTask(IList<DocumentBasicData> documents)
        {
            return documents
                .ScatterSort(data => data.Nro)
                .Select(document => _synchronizationTaskFactory.CreateUpdateDocumentTask(document))
                .ToList();
        }

        private List<ISynchronizationTask> CreateFullCommentaryTask()
        {
            return _outdatedCommentaries.ToFullSynchronization
                .ScatterSort(data => data.Nro)
                .Select(c => _synchronizationTaskFactory.CreateFullCommentaryTask(c))
                .ToList();
        }

        /// <summary>
        /// Added unconditionally, even when no documents or commentaries are outdated.
        /// </summary>
        private ISynchronizationTask CreateUpdateHistoryAndBriefcaseTask()
        {
            return _synchronizationTaskFactory.CreateUpdateHistoryAndBriefcaseTask();
        }
    }
}
