/*
 * Runs an async delegate as a WPF command that reports itself unavailable while a run is in
 * progress. The inner DelegateCommand is kept only for its can-execute predicate and its
 * CanExecuteChanged event, which goes to CommandManager.RequerySuggested. ExecuteAsync raises the
 * busy flag and asks CommandManager to requery before awaiting the delegate, then clears the flag
 * and requeries again. Execute starts the same path without waiting for it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Velnonor.Licensing.Ux.ViewModels
{
    /// <summary>
    /// Command over an async delegate: ExecuteAsync can be awaited, while ICommand.Execute starts
    /// it and returns at once.
    /// </summary>
    public class AwaitableDelegateCommand<T> : ICommand
    {
        private readonly Func<T, Task> _executeMethod;
        private readonly DelegateCommand<T> _underlyingCommand;
        private bool _isExecuting;

        public AwaitableDelegateCommand(Func<T, Task> executeMethod)
            : this(executeMethod, _ => true)
        {
        }

        public AwaitableDelegateCommand(Func<T, Task> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod;
            // The empty action is never run; this inner command only supplies the predicate and
            // the requery event.
            _underlyingCommand = new DelegateCommand<T>(x => { }, canExecuteMethod);
        }

        public async Task ExecuteAsync(T obj)
        {
            try
            {
                _isExecuting = true;
                CommandManager.InvalidateRequerySuggested();
                await _executeMethod(obj);
            }
            finally
            {
                // Clearing the flag in finally means a delegate that throws does not leave the
                // command disabled.
                _isExecuting = false;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public bool CanExecute(object parameter)
        {
            return !_isExecuting && ((ICommand)_underlyingCommand).CanExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { _underlyingCommand.CanExecuteChanged += value; }
            remove { _underlyingCommand.CanExecuteChanged -= value; }
        }

        /// <summary>
        /// Because this method is async void, an exception from the delegate does not reach the
        /// caller; it is raised on the synchronization context that was current when the method
        /// started.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAsync((T)parameter);
        }
    }
}
