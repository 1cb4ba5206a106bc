/*
 * Adapts a pair of delegates to ICommand so view models can bind actions and their enablement to
 * WPF controls.
 */
using System;
using System.Windows.Input;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Forwards subscriptions to CommandManager.RequerySuggested, so WPF re-queries CanExecute
        /// on its own triggers; this class never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }

            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        private Action<object> execute;
        private Func<object, bool> canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always executable.
            return (canExecute == null) || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
