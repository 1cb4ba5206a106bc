/*
 * Adapts parameterless async work to the object-parameter base command by wrapping the task
 * factory and the optional condition in lambdas that ignore the parameter.
 */
using System;
using System.Threading.Tasks;

namespace Velnonor.Licensing.UI.Commands
{
    public class AwaitableDelegateCommand : AwaitableDelegateCommand<object>, IAsyncCommand
    {
        public AwaitableDelegateCommand(Func<Task> executeMethod, bool enableConcurrency = false) :
            base(o => executeMethod(), enableConcurrency) { }

        public AwaitableDelegateCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod, bool enableConcurrency = false) :
            base(o => executeMethod(), o => canExecuteMethod(), enableConcurrency)
        {
        }
    }
}
