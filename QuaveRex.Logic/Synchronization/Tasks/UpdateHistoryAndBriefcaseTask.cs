/*
 * Refreshes the user's history and briefcase documents as a minimal-priority task that always runs
 * alone. Execute checks cancellation, then stores the synchronization start time as the user's
 * last-synchronization setting. It fetches the existing documents, runs the history synchronizer
 * and then the briefcase synchronizer, and clears the simple cache. Finished gets true on success.
 * On any exception it gets false and the exception is rethrown, and a failure in either
 * synchronizer is also logged first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.Utils;
namespace QuaveRex.Logic.Synchronization.Tasks
{
    internal class UpdateHistoryAndBriefcaseTask : ISynchronizationTask
    {
        private readonly ISynchronizerFactory _synchronizerFactory;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly IExistingDocumentsSource _existingDocumentsSource;
        private readonly ISimpleCache _simpleCache;
        private readonly ILogger _logger;

        public SynchronizationTaskPriority Priority { get; } = SynchronizationTaskPriority.Minimal;

        public bool IsSingle { get; } = true;
        /// <summary>
        /// Never assigned, so it stays false and TasksQueueManager runs this task outside any
        /// batch.
        /// </summary>
        public bool IsParallel { get; }

        public event Action<bool> Finished;

        public UpdateHistoryAndBriefcaseTask(ISynchronizerFactory synchronizerFactory,
            ILoggerFactory loggerFactory,
            IUserSettingsManager userSettingsManager,
            IExistingDocumentsSource existingDocumentsSource,
            ISimpleCache simpleCache)
        {
            _synchronizerFactory = synchronizerFactory;
            _userSettingsManager = userSettingsManager;
            _existingDocumentsSource = existingDocumentsSource;
            _simpleCache = simpleCache;
            _logger = loggerFactory.Create(GetType());
        }

        public async Task<bool> Execute(SynchronizationData synchronizationData)
        {
            try
            {
                // The date is stored before any document work, so it stays stored even when a
                // later step throws.
                SetSynchronizationDate(synchronizationData);

                var existingDocuments = await _existingDocumentsSource.GetDocuments(synchronizationData);

                await UpdateHistory(existingDocuments.History, synchronizationData);
                // Runs only after the history step completes, so a history failure skips the
                // briefcase step and the cache clear.
                await UpdateBriefcase(existingDocuments.Briefcase, synchronizationData);

                // Reached only on success; after a failure the cache keeps its contents.
                _simpleCache.Clear();

                Finished?.Invoke(true);
                return true;
            }
            catch
            {
                Finished?.Invoke(false);
                throw;
            }
        }

        public IList<ISynchronizationTask> GetScheduledTasks()
        {
            return new List<ISynchronizationTask>();
        }

        /// <summary>
        /// Compares the runtime type only, so any two instances of this task count as equivalent.
        /// </summary>
        public bool IsEquivalent(ISynchronizationTask task)
        {
            return task.GetType() == GetType();
        }

        public void OnEnqueued()
        {
        }

        private void SetSynchronizationDate(SynchronizationData synchronizationData)
        {
            // Checked before anything is written, so a cancelled run leaves the stored date
            // unchanged.
            synchronizationData.CancellationToken.ThrowIfCancellationRequested();
            // Stored as DateTime ticks, the count of 100-nanosecond intervals since 1 January of
            // year 1.
            _userSettingsManager.Set(SettingKey.User.LastSynchronizationDateTime, synchronizationData.StartDate.Ticks);
        }

        private async Task UpdateHistory(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            try
            {
                await _synchronizerFactory.CreateUpdateHistorySynchronizer().Synchronize(documents, synchronizationData);
            }
            catch (Exception e)
            {
                // Logged here and rethrown, so Execute still reports Finished(false) and passes
                // the exception on.
                _logger.Error(e);
                throw;
            }
        }

        private async Task UpdateBriefcase(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            try
            {
                await _synchronizerFactory.CreateUpdateBriefcaseSynchronizer().Synchronize(documents, synchronizationData);
            }
            catch (Exception e)
            {
                // Same handling as the history step: the error is logged, then left for Execute to
                // report and rethrow.
                _logger.Error(e);
                throw;
            }
        }
    }
}
