// Stand-in for the maker's flow runtime (Flow.Reactive, not served): the host that holds the flow's
// tables, publishes events to the nanos that listen to them and connects the nanos of an assembly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Threading;
using Flow.Rx.Extensions.Schedulers;

namespace Flow.Reactive.Services
{
    public sealed class FlowRuntime : IDisposable
    {
        private readonly object _gate = new object();
        private readonly Dictionary<Type, object> _tables;
        private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();
        private readonly Dictionary<Type, object> _queries = new Dictionary<Type, object>();
        private readonly SchedulerProvider _schedulerProvider = new SchedulerProvider();
        private readonly CompositeDisposable _connections = new CompositeDisposable();

        /// <summary>Holds the tables, one of each type; an ICloneable table is read through snapshots.</summary>
        public FlowRuntime(params object[] tables)
        {
            _tables = tables.ToDictionary(table => table.GetType());
        }

        /// <summary>
        /// Makes every Nano type of the assembly, handing its constructor the scheduler provider, and
        /// subscribes to its stream. A stream that fails ends; its error goes to the standard error.
        /// </summary>
        public void Start(Assembly assembly)
        {
            var nanoTypes = assembly.GetTypes().Where(type => typeof(Nano).IsAssignableFrom(type) && !type.IsAbstract);
            foreach (var type in nanoTypes)
            {
                var constructor = type.GetConstructors().Single();
                var arguments = constructor.GetParameters()
                    .Select(parameter => parameter.ParameterType == typeof(ISchedulerProvider) ? _schedulerProvider : throw new InvalidOperationException($"{type.Name} asks for a {parameter.ParameterType.Name}"))
                    .ToArray();
                var nano = (Nano)constructor.Invoke(arguments);
                nano.Runtime = this;
                _connections.Add(nano.Connect().Subscribe(_ => { }, error => Console.Error.WriteLine($"{type.Name}: {error}")));
            }
        }

        /// <summary>Publishes the event to every listener of its type.</summary>
        public void Publish<T>(T payload)
        {
            Subject<T>(_events).OnNext(payload);
        }

        /// <summary>The events of type T published from now on.</summary>
        public IObservable<T> Listen<T>()
        {
            return Subject<T>(_events);
        }

        /// <summary>A copy of the table T as it is now (the table itself when it is not ICloneable).</summary>
        public T Snapshot<T>()
        {
            lock (_gate)
            {
                var table = _tables[typeof(T)];
                return (T)(table is ICloneable cloneable ? cloneable.Clone() : table);
            }
        }

        /// <summary>Waits until no work that the nanos scheduled is left; false when the timeout passes first.</summary>
        public bool WaitIdle(TimeSpan timeout)
        {
            return SpinWait.SpinUntil(() => _schedulerProvider.Pending == 0, timeout);
        }

        /// <summary>Runs the update on the table T, then hands a snapshot of it to the table's queries.</summary>
        internal void Update<T>(Action<T> update)
        {
            lock (_gate)
            {
                update((T)_tables[typeof(T)]);
                Subject<T>(_queries).OnNext(Snapshot<T>());
            }
        }

        internal IObservable<T> Query<T>()
        {
            return Observable.Create<T>(observer =>
            {
                lock (_gate)
                {
                    observer.OnNext(Snapshot<T>());
                    return Subject<T>(_queries).Subscribe(observer);
                }
            });
        }

        private ISubject<T> Subject<T>(Dictionary<Type, object> subjects)
        {
            lock (subjects)
            {
                if (!subjects.TryGetValue(typeof(T), out var subject))
                {
                    subject = System.Reactive.Subjects.Subject.Synchronize(new Subject<T>());
                    subjects.Add(typeof(T), subject);
                }
                return (ISubject<T>)subject;
            }
        }

        public void Dispose()
        {
            _connections.Dispose();
        }
    }
}
