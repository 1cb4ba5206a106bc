/*
 * Wraps an action and an optional predicate as a WPF ICommand. The object-typed interface members
 * cast their parameter to T and then call the typed CanExecute and Execute.
 */
using System;
using System.Windows.Input;

namespace Velnonor.Licensing.Ux.ViewModels
{
    /// <summary>
    /// Command over an action and an optional can-execute predicate; the parameter is cast to T.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are registered with CommandManager.RequerySuggested, which holds them
            // weakly, so subscribers must keep their own reference to the delegate.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(T parameter)
        {
            // A null predicate makes the command always executable.
            return _canExecuteMethod == null || _canExecuteMethod(parameter);
        }

        public void Execute(T parameter)
        {
            _executeMethod(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            // A null parameter throws here when T is a value type, because null cannot be unboxed.
            return CanExecute((T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute((T)parameter);
        }
    }
}
