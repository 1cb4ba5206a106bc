/*
 * Declares UI contracts: async commands that can raise CanExecuteChanged, a progress-reporting
 * action with a success flag, and a dialog result enum.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Velnonor.Licensing.Core.Infrastructure;
using System;

namespace Velnonor.Licensing.UI.Infrastructure
{
    public interface IRaiseCanExecuteChanged
    {
        void RaiseCanExecuteChanged();
    }

    /// <summary>
    /// T is contravariant, so an IAsyncCommand&lt;object&gt; can be used where an
    /// IAsyncCommand&lt;string&gt; is expected.
    /// </summary>
    public interface IAsyncCommand<in T> : IRaiseCanExecuteChanged
    {
        Task ExecuteAsync(T obj);

        bool CanExecute(Object obj);

        ICommand Command { get; }
    }

    public interface ITaskContext
    {
        Task<bool> ExecuteAction(IProgress<ProgressState> progress);

        bool Succeeded { get; }
    }

    public enum OkCancelDialogResult
    {
        None,
        Ok,
        Cancel,
        ManageLicenses
    }
}
