/*
 * Finds newly available documents, synchronizes their metadata, history and briefcase entries and
 * content, records the sync dates, and then schedules per-document follow-up tasks. Execute runs
 * first and fills two pieces of state: the new-documents batch and the list of documents still not
 * synchronized for the user. GetScheduledTasks reads only that second list, so it must be called
 * after a successful Execute. The follow-up tasks are built through the task factory that created
 * this task.
 */
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.Synchronization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QuaveRex.Logic.Synchronization.Tasks
{
    internal class AddDocumentsBasicDataTask : ISynchronizationTask
    {
        private readonly ISynchronizerFactory _synchronizerFactory;
        private readonly ISynchronizationTaskFactory _synchronizationTaskFactory;
        private readonly INewDocumentsSource _newDocumentsSource;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private readonly INotSynchronizedDocumentsSource _notSynchronizedDocumentsSource;

        /// <summary>
        /// Batch returned by the new-documents source in Execute; RunSynchronizers reads its
        /// Documents, History, Briefcase and DocumentsWithoutContent lists.
        /// </summary>
        private NewDocuments _newDocuments;
        /// <summary>
        /// Filled at the end of Execute and consumed by the three Create* methods when
        /// GetScheduledTasks runs.
        /// </summary>
        private List<DocumentBasicData> _notSynchronizedDocuments;

        public SynchronizationTaskPriority Priority { get; }
        /// <summary>
        /// IsParallel has no initializer, so it stays false.
        /// </summary>
        public bool IsSingle { get; } = true;
        public bool IsParallel { get; }

        public event Action<bool> Finished;

        public AddDocumentsBasicDataTask(ISynchronizationTaskFactory synchronizationTaskFactory,
            ISynchronizerFactory synchronizerFactory, INewDocumentsSource newDocumentsSource,
            INotSynchronizedDocumentsSource notSynchronizedDocumentsSource, IUserSettingsManager userSettingsManager,
            ISynchronizationNotificationsService synchronizationNotificationsService)
        {
            _synchronizerFactory = synchronizerFactory;
            _synchronizationTaskFactory = synchronizationTaskFactory;
            _newDocumentsSource = newDocumentsSource;
            _userSettingsManager = userSettingsManager;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _notSynchronizedDocumentsSource = notSynchronizedDocumentsSource;
        }

        /// <summary>
        /// The returned flag is also raised through Finished, so listeners get the same outcome as
        /// the caller.
        /// </summary>
        public async Task<bool> Execute(SynchronizationData synchronizationData)
        {
            try
            {
                var result = true;
                _newDocuments = await _newDocumentsSource.GetDocuments(synchronizationData);
                // When the batch is empty, no synchronizer runs and result stays true, so the
                // dates below are still recorded.
                if (_newDocuments.HasAnyDocuments)
                    result = await RunSynchronizers(synchronizationData);

                // RunSynchronizers either returns true or throws, so in practice this branch runs
                // whenever no exception occurred.
                if (result)
                {
                    SetShortSynchronizationDate(synchronizationData, _newDocuments.BriefcaseSyncActualizationId);
                    SetFullSynchronizationDateIfRequired(synchronizationData.StartDate);
                }

                // Loaded after the sync so that it reflects what the steps above could not
                // complete; GetScheduledTasks turns it into detail tasks.
                _notSynchronizedDocuments = _notSynchronizedDocumentsSource.GetNotSynchronizedDocuments(synchronizationData.User);
                Finished?.Invoke(result);
                return result;
            }
            catch (Exception)
            {
                Finished?.Invoke(false);
                throw;
            }
        }

        public IList<ISynchronizationTask> GetScheduledTasks()
        {
            var tasks = new List<ISynchronizationTask>();

            tasks.AddRange(CreateAddDocumentDetailsTasks());
            tasks.AddRange(CreateAddDocumentDetailsTasksForMonograph());
            tasks.Add(CreateCommentaryTasks());

            return tasks;
        }

        /// <summary>
        /// Equality is by runtime type alone, so any two instances of this task count as equivalent
        /// whatever their state.
        /// </summary>
        public bool IsEquivalent(ISynchronizationTask task) => task.GetType() == GetType();

        public void OnEnqueued()
        {
            //nothing
        }

        /// <summary>
        /// Metadata runs before the history, briefcase and content steps. The notification count
        /// adds both lists, for example 3 documents plus 2 without content gives 5. Only Documents
        /// go through the metadata synchronizer, while content runs for both lists.
        /// </summary>
        private async Task<bool> RunSynchronizers(SynchronizationData synchronizationData)
        {
            var newDocumentSynchronizer = _synchronizerFactory.CreateDocumentMetadataSynchronizer();
            var newDocumentInHistorySynchronizer = _synchronizerFactory.CreateNewDocumentsInHistorySynchronizer();
            var newDocumentsInBriefcaseSynchronizer = _synchronizerFactory.CreateNewDocumentsInBriefcaseSynchronizer();
            var documentContentSynchronizer = _synchronizerFactory.CreateDocumentContentSynchronizer();

            await newDocumentSynchronizer.Synchronize(_newDocuments.Documents, synchronizationData);

            await newDocumentInHistorySynchronizer.Synchronize(_newDocuments.History, synchronizationData);

            await newDocumentsInBriefcaseSynchronizer.Synchronize(_newDocuments.Briefcase, synchronizationData);

            _synchronizationNotificationsService.NotifyNewDocumentsAdded(_newDocuments.Documents.Count + _newDocuments.DocumentsWithoutContent.Count);

            await documentContentSynchronizer.Synchronize(_newDocuments.Documents, synchronizationData);

            await documentContentSynchronizer.Synchronize(_newDocuments.DocumentsWithoutContent, synchronizationData);

            return true;
        }

        /// <summary>
        /// Covers every type except monographs and commentaries, which get their own lists in
        /// GetScheduledTasks, in this order: general documents, then monographs, then commentaries.
        /// </summary>
        private List<ISynchronizationTask> CreateAddDocumentDetailsTasks()
        {
            var ignoredTypes = new[] { DocumentType.Monograph, DocumentType.Commentary };

            return _notSynchronizedDocuments
                .Where(d => !ignoredTypes.Contains(d.DocumentType))
                .ScatterSort(data => data.Nro)
                .Select(d => _synchronizationTaskFactory.CreateAddDocumentDetailsTask(d))
                .ToList();
        }

        private List<ISynchronizationTask> CreateAddDocumentDetailsTasksForMonograph()
        {
            return _notSynchronizedDocuments
                .Where(d => d.DocumentType == DocumentType.Monograph)
                .ScatterSort(data => data.Nro)
                .Select(d => _synchronizationTaskFactory.CreateAddDocumentDetailsTask(d))
                .ToList();
        }

        /// <summary>
        /// Always returns exactly one task, even when the filtered list is empty; all commentaries
        /// go into that single task.
        /// </summary>
        private ISynchronizationTask CreateCommentaryTasks()
        {
            var commentariesList = _notSynchronizedDocuments
                .Where(d => d.DocumentType == DocumentType.Commentary)
                .ToList();

            return _synchronizationTaskFactory.CreateCommentaryTask(commentariesList);
        }

        private void SetShortSynchronizationDate(SynchronizationData synchronizationData, string actualizationIdentifier)
        {
            // Checked before anything is written, so a cancelled run records no success date; the
            // exception reaches Execute's catch, which reports false.
            synchronizationData.CancellationToken.ThrowIfCancellationRequested();

            _userSettingsManager.Set(SettingKey.User.LastShortSynchronizationSuccessDate, synchronizationData.StartDate.Ticks);
            _userSettingsManager.Set(SettingKey.User.BriefcaseActualizationIdentifier, actualizationIdentifier);
        }

        private void SetFullSynchronizationDateIfRequired(DateTime startDate)
        {
            // The fallback DateTime.MinValue.Ticks is 0, so the date is written when the key is
            // missing or holds 0. The first successful run stores its start date, and later runs
            // leave it unchanged.
            if (_userSettingsManager.Get(SettingKey.User.LastFullSynchronizationDate, DateTime.MinValue.Ticks) == 0)
                _userSettingsManager.Set(SettingKey.User.LastFullSynchronizationDate, startDate.Ticks);
        }
    }
}
