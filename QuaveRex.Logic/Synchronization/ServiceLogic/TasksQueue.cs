/*
 * Holds pending synchronization tasks in one FIFO queue per SynchronizationTaskPriority value. The
 * queues are kept in a SortedList, so lookups walk them in ascending key order. GetNextTask moves
 * each task it hands out into a dequeued list, where the task stays until it raises Finished.
 * CanEnqueue checks both the pending queues and that list, so a task cannot be queued again while
 * it is waiting or running. For IsSingle tasks, the same holds for any equivalent task. The public
 * methods and FinishTask share one lock object.
 */
using QuaveRex.Logic.Synchronization.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaveRex.Logic.Synchronization.ServiceLogic
{
    internal class TasksQueue
    {
        private readonly SortedList<SynchronizationTaskPriority, Queue<ISynchronizationTask>> _queues;
        private readonly List<ISynchronizationTask> _dequeuedTasks;
        private readonly object _lockObject = new object();

        /// <summary>
        /// This is true when no priority queue holds a task; tasks that are dequeued but unfinished
        /// do not count.
        /// </summary>
        public bool IsEmpty => !_queues.Any(q => q.Value.Count > 0);

        public TasksQueue()
        {
            _queues = new SortedList<SynchronizationTaskPriority, Queue<ISynchronizationTask>>();
            _dequeuedTasks = new List<ISynchronizationTask>();

            // A queue is created up front for every enum value, so the indexer in EnqueueTask
            // finds a queue for any defined priority.
            foreach (var priority in Enum.GetValues(typeof(SynchronizationTaskPriority)).Cast<SynchronizationTaskPriority>())
            {
                _queues.Add(priority, new Queue<ISynchronizationTask>());
            }
        }

        public bool Enqueue(ISynchronizationTask synchronizationTask)
        {
            lock (_lockObject)
            {
                return EnqueueTask(synchronizationTask);
            }
        }

        public bool Enqueue(IList<ISynchronizationTask> synchronizationTasks)
        {
            lock (_lockObject)
            {
                // ToList forces every task to be attempted before All runs; otherwise All would
                // stop at the first rejection and leave the later tasks unqueued. For example,
                // with three tasks where the second is a duplicate, the first and third are queued
                // and the method returns false.
                return synchronizationTasks.Select(EnqueueTask).ToList().All(r => r);
            }
        }

        public ISynchronizationTask GetNextTask()
        {
            lock (_lockObject)
            {
                // SortedList enumerates in ascending key order, so the first non-empty queue is
                // the one with the lowest priority value.
                var queue = _queues.Select(q => q.Value).FirstOrDefault(q => q.Count > 0);
                if (queue == null)
                {
                    return null;
                }
                var task = queue.Dequeue();
                // The task stays in _dequeuedTasks, which blocks it from being queued again, until
                // it raises Finished, whether it succeeded or failed.
                task.Finished += hasSucceeded => FinishTask(task);
                _dequeuedTasks.Add(task);

                return task;
            }
        }

        public ISynchronizationTask PeekNextTask()
        {
            lock (_lockObject)
            {
                // This uses the same selection as GetNextTask but does not remove or track the
                // task. It returns null when all queues are empty.
                return _queues.Select(q => q.Value).FirstOrDefault(q => q.Count > 0)?.Peek();
            }
        }

        public void Clear()
        {
            lock (_lockObject)
            {
                foreach (var queue in _queues)
                {
                    queue.Value.Clear();
                }

                // Clearing also forgets running tasks, so they or equivalent tasks can be queued
                // again before they finish. Their later Finished handlers then find nothing to
                // remove.
                _dequeuedTasks.Clear();
            }
        }

        private bool EnqueueTask(ISynchronizationTask synchronizationTask)
        {
            if (!CanEnqueue(synchronizationTask))
            {
                return false;
            }
            _queues[synchronizationTask.Priority].Enqueue(synchronizationTask);
            // OnEnqueued runs only after the task is already in its priority queue.
            synchronizationTask.OnEnqueued();

            return true;
        }

        private bool CanEnqueue(ISynchronizationTask synchronizationTask)
        {
            // Contains uses default equality, so this rejects the same task instance when it is
            // already pending or running.
            if (_queues.Any(q => q.Value.Contains(synchronizationTask)) || _dequeuedTasks.Contains(synchronizationTask))
            {
                return false;
            }
            if (synchronizationTask.IsSingle)
            {
                // IsSingle tasks are also rejected when any pending or running task is
                // IsEquivalent to them.
                if (_queues.Any(q => q.Value.Any(t => t.IsEquivalent(synchronizationTask))) ||
                    _dequeuedTasks.Any(t => t.IsEquivalent(synchronizationTask)))
                {
                    return false;
                }
            }

            return true;
        }

        private void FinishTask(ISynchronizationTask synchronizationTask)
        {
            lock (_lockObject)
            {
                _dequeuedTasks.Remove(synchronizationTask);
            }
        }
    }
}
