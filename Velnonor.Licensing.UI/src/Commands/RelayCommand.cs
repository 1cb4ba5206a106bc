/*
 * Wraps an action and an optional predicate over the raw command parameter. Its CanExecuteChanged
 * handlers are attached to CommandManager.RequerySuggested, so WPF re-evaluates CanExecute at its
 * own requery points without explicit notification.
 */
using System;
using System.Windows.Input;

namespace Velnonor.Licensing.UI.Commands
{
    /// <summary>
    /// A command over delegates that take the command parameter as it is.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// Handlers go to CommandManager's static event, so removing one needs the same delegate
        /// instance.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter);
    }
}
