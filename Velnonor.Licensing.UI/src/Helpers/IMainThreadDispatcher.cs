/*
 * Declares running callbacks, with or without a result, as awaitable tasks on a supplied WPF
 * Dispatcher.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Velnonor.Licensing.UI.Helpers;

public interface IMainThreadDispatcher
{
    void SetDispatcher(Dispatcher dispatcher);
    Task RunAsync(Action callback);
    Task<T> RunAsync<T>(Func<T> callback);
}
