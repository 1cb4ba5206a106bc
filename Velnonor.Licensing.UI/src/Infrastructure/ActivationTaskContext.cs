/*
 * Runs a delegate on a thread-pool thread, passing it the stored product key and a progress
 * reporter. It then records the delegate's Boolean result in Succeeded and returns that result to
 * the awaiting caller.
 */
using Velnonor.Licensing.Core.Infrastructure;
using System;
using System.Threading.Tasks;

namespace Velnonor.Licensing.UI.Infrastructure
{
    public class ActivationTaskContext:ITaskContext
    {
        private readonly string _productKey;
        private readonly Func<String, IProgress<ProgressState>, Boolean> _task;
        public ActivationTaskContext(string productKey,Func<String, IProgress<ProgressState>, Boolean> task)
        {
            _productKey = productKey;
            _task = task;
        }
        public bool Succeeded { get; set; }

        public async Task<bool> ExecuteAction(IProgress<ProgressState> progress)
        {
            var value = await Task.Run(() => _task.Invoke(_productKey, progress));
            Succeeded = value;
            return value;
        }
    }
}
