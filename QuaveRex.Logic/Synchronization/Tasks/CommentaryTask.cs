/*
 * Synchronizes a batch of commentaries and schedules a follow-up task for any it could not finish.
 * Execute runs a table-of-contents synchronizer over a copied list and treats whatever remains in
 * that list as not synchronized. A history synchronizer then runs over the rest, and their
 * synchronized flags are saved in one unit of work. GetScheduledTasks turns the remainder into a
 * new CommentaryTask, and any two CommentaryTask instances count as equivalent.
 */
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logic.Synchronization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DocumentBasicData = QuaveRex.Infrastructure.Logic.Synchronization.DocumentBasicData;

namespace QuaveRex.Logic.Synchronization.Tasks
{
    internal class CommentaryTask : ISynchronizationTask
    {
        private readonly ISynchronizerFactory _synchronizerFactory;
        private readonly IList<DocumentBasicData> _commentaries;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ISynchronizationTaskFactory _synchronizationTaskFactory;
        /// <summary>
        /// Stays empty until a run has gone through its synchronizers, so a task that never ran
        /// schedules nothing.
        /// </summary>
        private IList<DocumentBasicData> _notSynchronizedCommentaries = new List<DocumentBasicData>();
        public event Action<bool> Finished;
        public SynchronizationTaskPriority Priority { get; } = SynchronizationTaskPriority.High;
        public bool IsParallel { get; } = true;
        public bool IsSingle { get; }

        public CommentaryTask(
            IUnitOfWorkFactory unitOfWorkFactory,
            ISynchronizationTaskFactory synchronizationTaskFactory,
            ISynchronizerFactory synchronizerFactory,
            IList<DocumentBasicData> commentaries
        )
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _synchronizationTaskFactory = synchronizationTaskFactory;
            _synchronizerFactory = synchronizerFactory;
            _commentaries = commentaries;
        }

        public async Task<bool> Execute(SynchronizationData synchronizationData)
        {
            try
            {
                // This guard also keeps RemoveAt(0) in RunSynchronizers from running on an empty
                // list.
                if (_commentaries.Any())
                {
                    await RunSynchronizers(synchronizationData);
                    SetSynchronizedFlagForDocuments();
                }

                Finished?.Invoke(true);
                return true;
            }
            catch (Exception)
            {
                Finished?.Invoke(false);
                throw;
            }
        }

        public IList<ISynchronizationTask> GetScheduledTasks()
        {
            if (_notSynchronizedCommentaries.Any())
            {
                // The follow-up task gets only the remainder, so commentaries already flagged are
                // not repeated.
                return new List<ISynchronizationTask> { _synchronizationTaskFactory.CreateCommentaryTask(_notSynchronizedCommentaries) };
            }

            return new List<ISynchronizationTask>();
        }

        public bool IsEquivalent(ISynchronizationTask task)
        {
            // Equivalence ignores the commentaries: any other CommentaryTask matches, whatever it
            // holds.
            return task.GetType() == GetType();
        }

        private async Task RunSynchronizers(SynchronizationData synchronizationData)
        {
            var tableOfContentsSynchronizer = _synchronizerFactory.CreateCommentaryTableOfContentsSynchronizer();
            var historySynchronizer = _synchronizerFactory.CreateCommentaryHistorySynchronizer();
            // A new list goes to the synchronizer, so removing entries from it leaves
            // _commentaries whole for the comparison in GetSynchronizedCommentaries.
            var commentariesCopy = _commentaries
                .Select(x => x.Copy())
                .ToList();

            await tableOfContentsSynchronizer.Synchronize(commentariesCopy, synchronizationData);

            // If the synchronizer left the count unchanged, the first entry is dropped and so
            // counts as synchronized; with 3 commentaries and none removed, the first gets its
            // history synced and flagged, and a follow-up task receives the other 2.
            if (commentariesCopy.Count == _commentaries.Count)
            {
                commentariesCopy.RemoveAt(0);
            }

            var synchronizedCommentaries = GetSynchronizedCommentaries(commentariesCopy);
            await historySynchronizer.Synchronize(synchronizedCommentaries, synchronizationData);

            _notSynchronizedCommentaries = commentariesCopy;
        }

        private void SetSynchronizedFlagForDocuments()
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                // Saves a flag for each commentary that is not in the remainder and commits them
                // all at once.
                foreach (var document in GetSynchronizedCommentaries(_notSynchronizedCommentaries.ToList()))
                {
                    unitOfWork.DocumentRepository.SaveSynchronizationFlag(document.Nro, document.Version, isSynchronized: true);
                }

                unitOfWork.Commit();
            }
        }

        public void OnEnqueued()
        {
        }

        private List<DocumentBasicData> GetSynchronizedCommentaries(List<DocumentBasicData> notSynchronizedCommentaries)
        {
            // Matches by Nro and Version rather than by reference, because the remainder holds
            // copies.
            return _commentaries
                .Where(c => !notSynchronizedCommentaries.Any(d => c.Nro == d.Nro && c.Version == d.Version))
                .ToList();
        }
    }
}
