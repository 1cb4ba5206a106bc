/*
 * Runs a product-key activation delegate on a thread-pool thread through ITaskContext, passing the
 * key given at construction and the caller's progress reporter, then keeps the delegate's result
 * in Succeeded.
 */
using System;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class ActivationTaskContext : ITaskContext
    {
        private readonly string _productKey;
        private readonly Func<string, IProgress<ProgressState>, bool> _task;

        public ActivationTaskContext(string productKey, Func<string, IProgress<ProgressState>, bool> task)
        {
            _productKey = productKey;
            _task       = task;
        }

        public bool Succeeded { get; set; }

        public async Task<bool> ExecuteAction(IProgress<ProgressState> progress)
        {
            // Task.Run keeps the blocking delegate off the awaiting thread; if the delegate
            // throws, await rethrows and Succeeded keeps its earlier value.
            Succeeded = await Task.Run(() => _task.Invoke(_productKey, progress));
            return Succeeded;
        }
    }
}
