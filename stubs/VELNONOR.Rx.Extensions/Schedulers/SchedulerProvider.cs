// Stand-in for the maker's VELNONOR.Rx.Extensions library (not served): the scheduler that
// 007 builds on its UI synchronization context and 021's view models observe on.
using System.Reactive.Concurrency;

namespace VELNONOR.Rx.Extensions.Schedulers
{
    public interface ISchedulerProvider
    {
        /// <summary>The scheduler of the UI thread.</summary>
        IScheduler Dispatcher { get; }
    }

    public class SchedulerProvider : ISchedulerProvider
    {
        public SchedulerProvider(IScheduler dispatcher)
        {
            Dispatcher = dispatcher;
        }

        public IScheduler Dispatcher { get; }
    }
}
