/*
 * Wraps an asynchronous delegate as a WPF command that can also be awaited through ExecuteAsync.
 * During a run the _isExecuting flag makes CanExecute return false unless concurrency was enabled.
 * CanExecuteChanged is raised when a run starts and again when it ends, so bound controls are
 * disabled and then re-enabled. Execute, the ICommand entry point, casts the parameter and
 * forwards it to ExecuteAsync.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Velnonor.Licensing.UI.Commands
{
    /// <summary>
    /// A command that runs an asynchronous delegate with its parameter, cast to T. Unless
    /// concurrency is enabled, it cannot execute again while a call is still running.
    /// </summary>
    public class AwaitableDelegateCommand<T> : IAsyncCommand<T>, ICommand
    {
        private readonly Func<T, Task> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;
        private readonly bool _enableConcurrency;
        /// <summary>
        /// Set for the whole run by ExecuteAsync and cleared in its finally block, so it is reset
        /// even when the delegate throws.
        /// </summary>
        private bool _isExecuting;

        public AwaitableDelegateCommand(Func<T, Task> executeMethod, bool enableConcurrency = false)
            : this(executeMethod, null, enableConcurrency)
        {
        }

        public AwaitableDelegateCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod, bool enableConcurrency = false)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod;
            _enableConcurrency = enableConcurrency;
        }

        public event EventHandler CanExecuteChanged;

        public ICommand Command => this;

        public bool CanExecute(object parameter)
        {
            // Both conditions must hold: with concurrency off, a running call blocks execution
            // whatever the predicate says, and a missing predicate counts as true.
            return (_enableConcurrency || !_isExecuting) && (_canExecuteMethod?.Invoke((T)parameter) ?? true);
        }

        public async Task ExecuteAsync(T parameter)
        {
            // Set before the event is raised, so listeners that re-query CanExecute already see
            // the run in progress.
            _isExecuting = true;
            RaiseCanExecuteChanged();
            try {
                await _executeMethod(parameter);
            }
            finally {
                _isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public async void Execute(object parameter) => await ExecuteAsync((T)parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
