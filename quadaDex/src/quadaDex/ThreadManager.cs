/*
 * Starts actions as tasks on a LimitedConcurrencyLevelTaskScheduler. ThreadManager uses one it
 * builds from its own count, and SkTaskHelp builds one the first time it is read and shares it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace quadaDex
{
    public class ThreadManager
    {
        LimitedConcurrencyLevelTaskScheduler _lcts = null;
        public ThreadManager(int MaxThreadCount) 
        {
            _lcts = new LimitedConcurrencyLevelTaskScheduler(MaxThreadCount);
        }
        public void Add(Action<object> action)
        {
            // The action receives 1 as its state object.
            var t1 = new Task(action, 1);
            t1.Start(_lcts);
        }
        public void Add2(Thread th)
        {
            Add(x=>
            {
                aa();
            });
        }
        public void aa()
        {
        }
    }
    public static class SkTaskHelp
    {
        static LimitedConcurrencyLevelTaskScheduler _lcts;
        /// <summary>
        /// Built with a count of 5 the first time it is read and returned on every read after that.
        /// </summary>
        public static LimitedConcurrencyLevelTaskScheduler Lcts
        {
            get
            {
                if (_lcts == null)
                {
                    // Two first reads at once make one scheduler each, but only the first stored
                    // is kept and shared.
                    Interlocked.CompareExchange(ref _lcts, new LimitedConcurrencyLevelTaskScheduler(5), null);
                    
                }
                return _lcts;
            }
        }
    }
}
