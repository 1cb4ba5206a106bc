/*
 * Runs a bool-returning work delegate on the thread pool with progress reporting, stores its
 * result in Succeeded and then raises Finished with the same value. The cancellable subclass hands
 * its token to Task.Run; its wrapped delegate receives the token source but forwards only the
 * argument and progress to the original work.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class ProgressTaskContext<T> : ITaskContext
    {
        protected readonly T _taskArgument;
        protected readonly Func<T, IProgress<ProgressState>, bool> _task;
        public event EventHandler<TaskEventArgs> Finished;

        public ProgressTaskContext(T taskArgument, Func<T, IProgress<ProgressState>, bool> task)
        {
            _taskArgument = taskArgument;
            _task = task;
        }

        public bool Succeeded { get; set; }
        public virtual async Task<bool> ExecuteAction(IProgress<ProgressState> progress)
        {
            // The await resumes on the caller's synchronization context, so Finished is raised
            // there; an exception from the work propagates out of the await and skips Finished.
            Succeeded = await Task.Run(() => _task(_taskArgument, progress));
            OnFinished(new TaskEventArgs(Succeeded));
            return Succeeded;
        }

        protected virtual void OnFinished(TaskEventArgs e)
        {
            // Copying to a local keeps a concurrent unsubscribe from nulling the handler between
            // the check and the call.
            EventHandler<TaskEventArgs> handler = Finished;
            if (null != handler) handler(this, e);
        }
    }

    public class ProgressCancellableTaskContext<T> : ProgressTaskContext<T>
    {
        protected CancellationTokenSource _cts;
        /// <summary>
        /// Hides the base _task field; the constructor wraps the given task so it accepts the
        /// token source.
        /// </summary>
        protected new readonly Func<T, IProgress<ProgressState>, CancellationTokenSource, bool> _task;

        public CancellationTokenSource Cts
        {
            get { return _cts; }
            set { _cts = value; }
        }

        public ProgressCancellableTaskContext(T taskArgument, Func<T, IProgress<ProgressState>, bool> task, CancellationTokenSource cts) :
            base(taskArgument, task)
        {
            _cts = cts;
            _task = (arg, p, c) => task(arg, p);
        }
        /// <summary>
        /// Overrides the base method, so a call made through the base type runs this version,
        /// which raises Finished.
        /// </summary>
        public override async Task<bool> ExecuteAction(IProgress<ProgressState> progress)
        {
            // The token only matters before the delegate starts: if cancelled by then, the await
            // throws OperationCanceledException and Finished is not raised. _cts is read at call
            // time, so a source set through Cts after construction is used.
            Succeeded = await Task.Run(() => _task(_taskArgument, progress, _cts), _cts.Token);
            OnFinished(new TaskEventArgs(Succeeded));
            return Succeeded;
        }
    }

    public class TaskEventArgs : EventArgs
    {
        public bool Success { get; set; }

        public TaskEventArgs(bool success)
        {
            Success = success;
        }
    }
}
