/*
 * Runs a delegate on the thread pool with a stored argument and a progress reporter, and stores
 * its Boolean result in Succeeded. It then raises Finished with that result before returning it.
 * Subclasses can override ExecuteAction or OnFinished to change either step.
 */
using Velnonor.Licensing.Core.Infrastructure;
using System;
using System.Threading.Tasks;

namespace Velnonor.Licensing.UI.Infrastructure
{
    public class ProgressTaskContext<T>: ITaskContext
    {
        public event EventHandler<TaskEventArgs> Finished;
        protected readonly T _taskArgument;
        protected readonly Func<T, IProgress<ProgressState>, Boolean> _taskFunc;

        public ProgressTaskContext(T taskArgument, Func<T, IProgress<ProgressState>, Boolean> task)
        {
            _taskArgument = taskArgument;
            _taskFunc = task;
        }
        public bool Succeeded { get; set; }

        public virtual async Task<bool> ExecuteAction(IProgress<ProgressState> progress)
        {
            var value = await Task.Run(() => _taskFunc.Invoke(_taskArgument, progress));
            Succeeded = value;
            OnFinished(new TaskEventArgs(Succeeded));
            return Succeeded;
        }
        protected virtual void OnFinished(TaskEventArgs e)
        {
            // The null-conditional call skips raising the event when nothing has subscribed.
            Finished?.Invoke(this, e);
        }
    }
}
