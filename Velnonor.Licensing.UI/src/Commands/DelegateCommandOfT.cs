/*
 * Wraps an action and an optional predicate as a WPF command, casting its parameter to T.
 * CanExecuteChanged fires only when RaiseCanExecuteChanged is called, not on CommandManager
 * requery.
 */
using System;
using System.Windows.Input;

namespace Velnonor.Licensing.UI.Commands
{
    /// <summary>
    /// A command that passes its parameter, cast to T, to the delegates.
    /// </summary>
    public class DelegateCommand<T> : ICommand, IRaiseCanExecuteChanged
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// With no predicate the command can always execute; a parameter that cannot be cast to T
        /// makes the cast throw.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecuteMethod?.Invoke((T)parameter) ?? true;

        public void Execute(object parameter) => _executeMethod((T)parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
