// Stand-in for the maker's Rx extensions (Flow.Rx.Extensions, not served): the schedulers a nano
// observes on. The runtime's provider counts the work it has scheduled and not yet finished, so that
// a host can tell when the flow is idle.
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;

namespace Flow.Rx.Extensions.Schedulers
{
    public interface ISchedulerProvider
    {
        /// <summary>A scheduler on the thread pool.</summary>
        IScheduler ThreadPool { get; }
    }

    internal sealed class SchedulerProvider : ISchedulerProvider, IScheduler
    {
        private int _pending;

        public IScheduler ThreadPool => this;

        /// <summary>Work scheduled and not yet run to its end.</summary>
        public int Pending => Volatile.Read(ref _pending);

        public DateTimeOffset Now => ThreadPoolScheduler.Instance.Now;

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            return Counted(state, action, (s, a) => ThreadPoolScheduler.Instance.Schedule(s, a));
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Counted(state, action, (s, a) => ThreadPoolScheduler.Instance.Schedule(s, dueTime, a));
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Counted(state, action, (s, a) => ThreadPoolScheduler.Instance.Schedule(s, dueTime, a));
        }

        private IDisposable Counted<TState>(TState state, Func<IScheduler, TState, IDisposable> action,
            Func<TState, Func<IScheduler, TState, IDisposable>, IDisposable> schedule)
        {
            Interlocked.Increment(ref _pending);
            var done = 0;
            void Done()
            {
                if (Interlocked.Exchange(ref done, 1) == 0)
                {
                    Interlocked.Decrement(ref _pending);
                }
            }
            var scheduled = schedule(state, (_, s) =>
            {
                try
                {
                    return action(this, s);
                }
                finally
                {
                    Done();
                }
            });
            return new CompositeDisposable(scheduled, Disposable.Create(Done));
        }
    }
}
