// Stand-in for LimitedConcurrencyLevelTaskScheduler (outside code, not served as a package):
// a task scheduler that runs the queued tasks on the thread pool, never more than the given
// number of them at the same time.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace quadaDex
{
    /// <summary>
    /// Tasks wait in a queue; at most maxDegreeOfParallelism pool threads drain it at once.
    /// </summary>
    public class LimitedConcurrencyLevelTaskScheduler : TaskScheduler
    {
        [System.ThreadStatic]
        static LimitedConcurrencyLevelTaskScheduler _workerOf;
        readonly LinkedList<Task> _queue = new LinkedList<Task>();
        readonly int _max;
        int _running;

        public LimitedConcurrencyLevelTaskScheduler(int maxDegreeOfParallelism)
        {
            _max = maxDegreeOfParallelism;
        }

        protected override void QueueTask(Task task)
        {
            lock (_queue)
            {
                _queue.AddLast(task);
                if (_running >= _max) return;
                _running++;
            }
            ThreadPool.UnsafeQueueUserWorkItem(_ => Work(), null);
        }

        void Work()
        {
            _workerOf = this;
            try
            {
                while (true)
                {
                    Task task;
                    lock (_queue)
                    {
                        if (_queue.Count == 0) { _running--; return; }
                        task = _queue.First.Value;
                        _queue.RemoveFirst();
                    }
                    TryExecuteTask(task);
                }
            }
            finally { _workerOf = null; }
        }

        // Inline only on one of this scheduler's own workers, so the limit still holds.
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            if (_workerOf != this) return false;
            if (taskWasPreviouslyQueued && !TryDequeue(task)) return false;
            return TryExecuteTask(task);
        }

        protected override bool TryDequeue(Task task)
        {
            lock (_queue) return _queue.Remove(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (_queue) return new List<Task>(_queue);
        }
    }
}
