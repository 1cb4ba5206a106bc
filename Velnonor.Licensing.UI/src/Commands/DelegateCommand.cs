/*
 * Adapts parameterless execute and can-execute delegates to the object-parameter base command
 * through lambdas that discard the parameter.
 */
using System;

namespace Velnonor.Licensing.UI.Commands
{
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod)
            : base(_ => executeMethod())
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(_ => executeMethod(), _ => canExecuteMethod())
        {
        }
    }
}
