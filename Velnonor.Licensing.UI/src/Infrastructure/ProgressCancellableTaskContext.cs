using Velnonor.Licensing.Core.Infrastructure;
using System;
using System.Threading.Tasks;

namespace Velnonor.Licensing.UI.Infrastructure
{
    /// <summary>
    /// Adds a cancellation source to ProgressTaskContext so that it can be handed to the work
    /// delegate.
    /// </summary>
    public class ProgressCancellableTaskContext<T>: ProgressTaskContext<T>
    {
        protected System.Threading.CancellationTokenSource _cts;

        public System.Threading.CancellationTokenSource Cts { get => _cts; set => _cts = value; }
        protected readonly Func<T, IProgress<ProgressState>, System.Threading.CancellationTokenSource, Boolean> _task;

        public ProgressCancellableTaskContext(T taskArgument, Func<T, IProgress<ProgressState>, Boolean> task,System.Threading.CancellationTokenSource cts)
            :base(taskArgument,task)
        {
            _cts = cts;
            _task = (arg, p, c) => task(arg, p);
        }
        public override async Task<bool> ExecuteAction(IProgress<ProgressState> progress)
        {
            // The token only prevents a task that has not started yet. Once the task is running,
            // stopping is up to the delegate through the source passed to it. Like the base
            // method, this one raises Finished.
            var value = await Task.Run(() => _task.Invoke(_taskArgument, progress, _cts),_cts.Token);
            Succeeded = value;
            OnFinished(new TaskEventArgs(Succeeded));
            return Succeeded;
        }
        
    } 
}
