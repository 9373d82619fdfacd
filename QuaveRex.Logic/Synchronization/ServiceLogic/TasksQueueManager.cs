/*
 * Drains a task queue and runs each synchronization task with one shared SynchronizationData.
 * Handle gathers up to four parallel tasks from the head of the queue and runs them together
 * through ParallelExecutor, then takes the next task and runs it alone. Each task that succeeds
 * puts its scheduled follow-up tasks back into the same queue, so the loop runs on while work
 * keeps appearing. Cancellation is checked after each batch and each single task and comes out as
 * an OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Logic.Synchronization.Tasks;
namespace QuaveRex.Logic.Synchronization.ServiceLogic
{
    internal class TasksQueueManager
    {
        private readonly ILogger _logger;
        private readonly TasksQueue _queue = new TasksQueue();

        public bool IsEmpty => _queue.IsEmpty;

        public TasksQueueManager(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.Create(typeof(TasksQueueManager));
        }

        public bool Enqueue(ISynchronizationTask synchronizationTask)
        {
            var result = _queue.Enqueue(synchronizationTask);
            _logger.Debug($"Enqueue of {synchronizationTask.GetType().Name} task: {result}.");
            return result;
        }

        public async Task<bool> Handle(DateTime startDate, CancellationToken cancellationToken, User user, Session session)
        {
            var parallelTasks = new List<ISynchronizationTask>();
            var synchronizationData = new SynchronizationData(startDate, cancellationToken, user, session);

            while (true)
            {
                var task = _queue.PeekNextTask();

                // A batch stops growing at an empty queue, a non-parallel head or four tasks. Take
                // six parallel tasks: four are batched and run, and the fifth is then run alone.
                // The sixth forms a batch of one, after which GetNextTask returns null and the
                // loop ends.
                if (task != null && task.IsParallel && parallelTasks.Count < 4)
                {
                    _logger.Debug($"Adding {task.GetType().Name}/{task.Priority} to parallel execution.");
                    parallelTasks.Add(_queue.GetNextTask());
                    continue;
                }


                if (parallelTasks.Any())
                {
                    _logger.Debug($"Executing {parallelTasks.Count} parallel tasks.");
                    await ParallelExecutor.Execute(parallelTasks, async parallelTask =>
                    {
                        _logger.Debug($"Executing {parallelTask.GetType().Name} task.");
                        var result = await parallelTask.Execute(synchronizationData);
                        _logger.Debug($"Executed {parallelTask.GetType().Name} task.");
                        if (result)
                        {
                           // Follow-ups of a successful parallel task join the queue and are
                           // picked up in later rounds.
                           parallelTask.GetScheduledTasks().ToList().ForEach(t => _queue.Enqueue(t)); 
                        }
                    });
                    parallelTasks.Clear();
                    cancellationToken.ThrowIfCancellationRequested();
                    
                }

                // Taken whether or not a batch just ran, and run alone even when it is parallel.
                task = _queue.GetNextTask();

                if (task == null)
                {
                    break;
                }

                _logger.Debug($"Executing {task.GetType().Name} task.");
                var success = await task.Execute(synchronizationData);
                _logger.Debug($"Executed {task.GetType().Name} task.");

                // A false result only means no follow-ups are enqueued; it does not stop the loop.
                if (success)
                {
                    task.GetScheduledTasks().ToList().ForEach(t => _queue.Enqueue(t));
                }

                cancellationToken.ThrowIfCancellationRequested();
            }

            // Reached only when the queue is empty, so the result is always true; failures leave
            // as exceptions.
            return true;
        }

        public void Clear()
        {
            _queue.Clear();
        }
    }
}
