using System;

namespace Velnonor.Licensing.UI.Infrastructure
{
    /// <summary>
    /// A command that can be bound to any UI element which supports commanding and calls
    /// into a delegate.
    /// </summary>
    public class DelegateCommand : DelegateCommand<object>
    {
        /// <summary>
        /// Constructs an instance of <see cref="DelegateCommand"/>, specifying
        /// the method to be called during execution.
        /// </summary>
        /// <param name="executeMethod">The method to execute when the command is executed.</param>
        public DelegateCommand(Action executeMethod)
            : base(o => executeMethod())
        { }

        /// <summary>
        /// Constructs an instance of <see cref="DelegateCommand"/>, specifying
        /// the method to be called during execution.
        /// </summary>
        /// <param name="executeMethod">The method to execute when the command is executed.</param>
        /// <param name="canExecuteMethod">The method to indicate if the command should execute.</param>
        public DelegateCommand(Action executeMethod, Func<Boolean> canExecuteMethod)
            : base(o => executeMethod(), o => canExecuteMethod())
        { }
    }
}
