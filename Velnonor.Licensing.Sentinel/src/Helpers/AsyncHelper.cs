using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Velnonor.Licensing.Logging;

namespace Velnonor.Licensing.Sentinel.Helpers
{
    // Necesario para hacer login de HASP

    /// <summary>
    /// Provides support for asynchronous methods from a synchronous context.
    /// </summary>
    public static class AsyncHelper
    {
        /// <summary>
        /// SynchronizationContext to isolate existing one.
        /// </summary>
        /// <remarks>This was created based on http://blogs.msdn.com/b/pfxteam/archive/2012/01/20/10259049.aspx.</remarks>
        private class ExclusiveSynchronizationContext : SynchronizationContext
        {
            private readonly AutoResetEvent workItemsWaiting = new AutoResetEvent(false);
            private readonly Queue<Tuple<SendOrPostCallback, object>> items =
                new Queue<Tuple<SendOrPostCallback, object>>();
            private bool done;

            public Exception InnerException { get; set; }

            /// <summary>
            /// Not supported.
            /// </summary>
            /// <param name="d">The System.Threading.SendOrPostCallback delegate to call.</param>
            /// <param name="state">The object passed to the delegate.</param>
            public override void Send(SendOrPostCallback d, object state)
            {
                throw new NotSupportedException("We cannot send to our same thread");
            }

            /// <summary>
            /// Dispatches an asynchronous message to the synchronization context.
            /// </summary>
            /// <param name="d">The System.Threading.SendOrPostCallback delegate to call.</param>
            /// <param name="state">The object passed to the delegate.</param>
            public override void Post(SendOrPostCallback d, object state)
            {
                lock (items)
                {
                    items.Enqueue(Tuple.Create(d, state));
                }

                workItemsWaiting.Set();
            }

            /// <summary>
            /// Ends the message loop.
            /// </summary>
            public void EndMessageLoop()
            {
                // Ending is queued as a work item, so items posted before it still run first.
                Post(_ => done = true, null);
            }

            /// <summary>
            /// Begins the message loop.
            /// </summary>
            public void BeginMessageLoop()
            {
                while (!done)
                {
                    Tuple<SendOrPostCallback, object> task = null;
                    lock (items)
                    {
                        if (items.Count > 0)
                        {
                            task = items.Dequeue();
                        }
                    }

                    if (task != null)
                    {
                        task.Item1(task.Item2);
                        if (InnerException != null) // the method threw an exeption
                        {
                            throw new AggregateException("AsyncHelpers.Run method threw an exception.", InnerException);
                        }
                    }
                    else
                    {
                        // Sleeps until Post signals new work instead of spinning on an empty
                        // queue.
                        workItemsWaiting.WaitOne();
                    }
                }
            }

            /// <summary>
            /// When implemented in a derived class, creates a copy of the synchronization context.
            /// </summary>
            /// <returns>A new SynchronizationContext object.</returns>
            public override SynchronizationContext CreateCopy()
            {
                // Returns the same instance, so copies made by awaits keep posting to this loop.
                return this;
            }
        }

        /// <summary>
        /// Executes an async Task method which has a void return value synchronously
        /// USAGE: AsyncHelper.RunSync(() => AsyncMethod());
        /// </summary>
        /// <param name="task">Task method to execute</param>
        public static void RunSync(Func<Task> task)
        {
            // Installs a private context so the task's continuations run on this thread through
            // the loop below; the previous context is restored afterwards.
            var oldContext = SynchronizationContext.Current;
            var synch = new ExclusiveSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(synch);

            // ReSharper disable AccessToModifiedClosure
            async void SendOrPostCallback(object _)
            {
                try
                {
                    await task();
                }
                catch (Exception ex)
                {
                    Log.For(typeof(AsyncHelper)).Error(ex, string.Empty);
                    synch.InnerException = ex;
                    throw;
                }
                finally
                {
                    // Ending the loop in finally makes the loop stop after both success and
                    // failure.
                    synch.EndMessageLoop();
                }
            }
            // ReSharper restore AccessToModifiedClosure

            synch.Post(SendOrPostCallback, null);

            // Blocks, running queued continuations, until the task ends; an exception from the
            // task surfaces here as an AggregateException.
            try
            {
                synch.BeginMessageLoop();
            }
            finally
            {
                // The old context is restored whether or not the loop throws.
                SynchronizationContext.SetSynchronizationContext(oldContext);
            }
        }

        /// <summary>
        /// Executes an async Task method which has a T return type synchronously
        /// USAGE: T result = AsyncHelper.RunSync(() => AsyncMethod());
        /// </summary>
        /// <typeparam name="T">Return Type</typeparam>
        /// <param name="task">Task<T> method to execute</param>
        /// <returns></returns>
        public static T RunSync<T>(Func<Task<T>> task)
        {
            var oldContext = SynchronizationContext.Current;
            var synch = new ExclusiveSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(synch);
            var ret = default(T);

            // ReSharper disable AccessToModifiedClosure
            async void SendOrPostCallback(object _)
            {
                try
                {
                    ret = await task();
                }
                catch (Exception ex)
                {
                    Log.For(typeof(AsyncHelper)).Error(ex, string.Empty);
                    synch.InnerException = ex;
                    throw;
                }
                finally
                {
                    synch.EndMessageLoop();
                }
            }
            // ReSharper restore AccessToModifiedClosure

            synch.Post(SendOrPostCallback, null);

            try
            {
                synch.BeginMessageLoop();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(oldContext);
            }
            return ret;
        }
    }
}
