using System;
using System.Threading.Tasks;

namespace Velnonor.Licensing.UI.Infrastructure
{
    /// <summary>
    /// A command that can be bound to any UI element which supports commanding and calls
    /// into an asynchronous delegate.
    /// </summary>
    public class AwaitableDelegateCommand : AwaitableDelegateCommand<object>, IAsyncCommand
    {
        /// <summary>
        /// Constructs an instance of <see cref="AwaitableDelegateCommand"/>, specifying
        /// the asynchronous method to be called.
        /// If concurrent execution is enabled and another task is currently executing,
        /// the function will not be called.
        /// </summary>
        /// <param name="executeMethod">The method to be called when the command
        /// is executed.</param>
        /// <param name="enableConcurrency">Specifies if the command should allow calls while another call
        /// is still executing.</param>
        public AwaitableDelegateCommand(Func<Task> executeMethod, bool enableConcurrency = false)
            : base(o => executeMethod(), enableConcurrency)
        { }

        /// <summary>
        /// Constructs an instance of <see cref="AwaitableDelegateCommand"/>, specifying
        /// the asynchronous method to be called and a function to ascertain if the command can be executed.
        /// If concurrent execution is enabled and another task is currently executing,
        /// the function will not be called.
        /// </summary>
        /// <param name="executeMethod">The method to be called when the command
        /// is executed.</param>
        /// <param name="canExecuteMethod">The method to call to ascertain if the command
        /// can be executed.</param>
        /// <param name="enableConcurrency">Specifies if the command should allow calls while another call
        /// is still executing.</param>
        public AwaitableDelegateCommand(Func<Task> executeMethod, Func<Boolean> canExecuteMethod, bool enableConcurrency = false)
            : base(o => executeMethod(), o => canExecuteMethod(), enableConcurrency)
        { }
    }
}
