// Stand-in for the maker's flow runtime (Flow.Reactive, not served): the base classes of the stream
// processors ("nanos") that a flow host starts and connects.
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Flow.Reactive.Services
{
    public abstract class Nano
    {
        /// <summary>The runtime that connected this nano.</summary>
        internal FlowRuntime Runtime { get; set; }

        /// <summary>The nano's stream; the runtime subscribes to it once.</summary>
        public abstract IObservable<Unit> Connect();
    }

    public abstract class EventListenerNano<T> : Nano
    {
        /// <summary>Each event of type T published to the runtime, with a snapshot of the table TTable.</summary>
        protected IObservable<(T, TTable)> ListenAndQuery<TTable>()
        {
            return Runtime.Listen<T>().Select(payload => (payload, Runtime.Snapshot<TTable>()));
        }
    }

    public abstract class QueryNano<T> : Nano
    {
        /// <summary>A snapshot of the table T now, then one after each update of it.</summary>
        protected IObservable<T> Query => Runtime.Query<T>();
    }
}
