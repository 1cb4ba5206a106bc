/*
 * Wraps delegates as WPF ICommand objects: a parameterless form and a typed form that casts the
 * object parameter to T. Execute calls the stored action and CanExecute calls the optional
 * predicate. Callers must invoke RaiseCanExecuteChanged themselves whenever the predicate's answer
 * may have changed.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace Velnonor.Licensing.UI.Commands
{
    [ExcludeFromCodeCoverage]
    public class ActionCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public ActionCommand(Action execute)
            : this(execute, null)
        {
        }

        public ActionCommand(Action execute, Func<bool> canExecute)
        {
            // A null action is rejected here at construction, so Execute can call it without a
            // check.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // With no predicate supplied, the command is always executable.
            return _canExecute?.Invoke() ?? true;
        }

        public event EventHandler CanExecuteChanged;

        [DebuggerStepThrough]
        public void Execute(object parameter)
        {
            _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ActionCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;

        public ActionCommand(Action<T> execute)
            : this(execute, null)
        {
        }


        public ActionCommand(Action<T> execute, Predicate<T> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // The parameter is cast to T before testing, so a value of another type throws
            // InvalidCastException here and in Execute.
            return _canExecute?.Invoke((T)parameter) ?? true;
        }

        public event EventHandler CanExecuteChanged;

        [DebuggerStepThrough]
        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
