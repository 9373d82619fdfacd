/*
 * Keeps the single synchronization-state record that SynchronizationStateMonitor reads. Initialize
 * replaces any earlier record with a fresh one for the user and start date. Report updates that
 * record's stage and progress, and Complete deletes it. Each call uses its own unit of work and
 * commits before returning.
 */
using System;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
namespace QuaveRex.Logic.Synchronization.ServiceLogic
{
    internal class SynchronizationStateReporter
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        public SynchronizationStateReporter(IUnitOfWorkFactory unitOfWorkFactory)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        public void Initialize(DateTime startDate, User user)
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                // Deleting first leaves just the new record for Get to return. Stage starts at the
                // enum's default value.
                unitOfWork.SynchronizationStateRepository.Delete();

                var state = new SynchronizationState
                {
                    Stage = default,
                    StartDate = startDate,
                    User = user,
                };
                unitOfWork.SynchronizationStateRepository.Save(state);
                unitOfWork.Commit();
            }
        }

        /// <summary>
        /// Needs a record created by Initialize and not yet removed by Complete, since the fetched
        /// state is written to directly.
        /// </summary>
        public void Report(SynchronizationStage stage, int progress, int maxProgress)
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                var state = unitOfWork.SynchronizationStateRepository.Get();
                state.Stage = stage;
                state.StageProgress = progress;
                state.StageMaxProgress = maxProgress;
                unitOfWork.SynchronizationStateRepository.Save(state);
                unitOfWork.Commit();
            }
        }

        /// <summary>
        /// With the record gone, the monitor's next poll finds no state and stops without an error.
        /// </summary>
        public void Complete()
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                unitOfWork.SynchronizationStateRepository.Delete();
                unitOfWork.Commit();
            }
        }
    }
}
