// Stand-in for the maker's Rx extensions (Flow.Rx.Extensions, not served): operators the nanos use.
using System;
using System.Reactive.Linq;

namespace Flow.Rx.Extensions
{
    public static class ObservableExtensions
    {
        /// <summary>Projects each element to an observable and merges their elements.</summary>
        public static IObservable<TResult> MergeSelect<TSource, TResult>(this IObservable<TSource> source, Func<TSource, IObservable<TResult>> selector)
        {
            return source.Select(selector).Merge();
        }
    }
}
