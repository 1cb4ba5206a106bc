// Stand-in for the maker's flow runtime (Flow.Reactive, not served): the operators with which a nano
// changes a table, publishes an event or reads a table.
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Flow.Reactive.Services
{
    public static class NanoExtensions
    {
        /// <summary>Runs the action on the runtime's table TTable for each payload.</summary>
        public static IObservable<Unit> Update<TPayload, TTable>(this IObservable<TPayload> source, Nano nano, Action<TPayload, TTable> update)
        {
            return source.Select(payload =>
            {
                nano.Runtime.Update<TTable>(table => update(payload, table));
                return Unit.Default;
            });
        }

        /// <summary>Publishes the event made from each payload to the runtime.</summary>
        public static IObservable<Unit> Notify<TPayload, TEvent>(this IObservable<TPayload> source, Nano nano, Func<TPayload, TEvent> toEvent)
        {
            return source.Select(payload =>
            {
                nano.Runtime.Publish(toEvent(payload));
                return Unit.Default;
            });
        }

        /// <summary>Pairs each payload with a snapshot of the runtime's table TTable.</summary>
        public static IObservable<(TPayload, TTable)> AndQuery<TPayload, TTable>(this IObservable<TPayload> source, Nano nano)
        {
            return source.Select(payload => (payload, nano.Runtime.Snapshot<TTable>()));
        }
    }
}
