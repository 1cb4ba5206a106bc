/*
 * Adapts parameterless Action and Func<bool> delegates to DelegateCommand<object> through lambdas
 * that discard the command parameter.
 */
using System;

namespace Velnonor.Licensing.Ux.ViewModels
{
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod) 
            : base(o => executeMethod())
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(o => executeMethod(), o => canExecuteMethod())
        {
        }
    }
}
