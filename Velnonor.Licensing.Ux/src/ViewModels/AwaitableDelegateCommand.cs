/*
 * Adapts parameterless Func<Task> delegates to AwaitableDelegateCommand<object> by wrapping them
 * in lambdas that ignore the command parameter.
 */
using System;
using System.Threading.Tasks;

namespace Velnonor.Licensing.Ux.ViewModels
{
    public class AwaitableDelegateCommand : AwaitableDelegateCommand<object>
    {
        public AwaitableDelegateCommand(Func<Task> executeMethod) 
            : base(o => executeMethod())
        {
        }

        public AwaitableDelegateCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
            : base(o => executeMethod(), o => canExecuteMethod())
        {
        }

    }
}
