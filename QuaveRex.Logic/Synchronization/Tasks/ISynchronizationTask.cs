/*
 * Contract for a unit of synchronization work. It exposes a priority and single/parallel flags,
 * reports its outcome through Finished, supplies follow-up tasks, and can compare itself with
 * another task for equivalence.
 */
using QuaveRex.Infrastructure.Logic.Synchronization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuaveRex.Logic.Synchronization.Tasks
{
    interface ISynchronizationTask
    {
        SynchronizationTaskPriority Priority { get; }
        bool IsSingle { get; }
        bool IsParallel { get; }
        
        event Action<bool> Finished;

        Task<bool> Execute(SynchronizationData synchronizationData);
        IList<ISynchronizationTask> GetScheduledTasks();
        bool IsEquivalent(ISynchronizationTask task);
        void OnEnqueued();
    }

    /// <summary>
    /// Members take values 0 to 5 in declaration order, so Highest has the smallest underlying
    /// value and Minimal the largest.
    /// </summary>
    enum SynchronizationTaskPriority
    {
        Highest,
        High,
        Medium,
        Low,
        Lower,
        Minimal,
    }
}
