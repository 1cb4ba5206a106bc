/*
 * Declares asynchronous commands: ExecuteAsync returns an awaitable task, CanExecute takes an
 * untyped argument, and Command exposes a plain ICommand view; the non-generic form fixes T to
 * object.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace Velnonor.Licensing.UI.Commands
{
    public interface IAsyncCommand<in T> : IRaiseCanExecuteChanged
    {
        Task ExecuteAsync(T obj);
        bool CanExecute(object obj);
        ICommand Command { get; }
    }

    /// <summary>
    /// Simple Command Interface (like <see cref="ICommand"/>) but asynchronously.
    /// </summary>
    public interface IAsyncCommand : IAsyncCommand<object>
    {
    }

    public interface IRaiseCanExecuteChanged
    {
        void RaiseCanExecuteChanged();
    }
}
