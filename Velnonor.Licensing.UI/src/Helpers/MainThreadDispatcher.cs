using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Velnonor.Licensing.UI.Helpers;

/// <summary>
/// Runs callbacks on the application's dispatcher (the UI thread) unless another dispatcher is set.
/// </summary>
public class MainThreadDispatcher : IMainThreadDispatcher
{
    private Dispatcher _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

    public void SetDispatcher(Dispatcher dispatcher) => _dispatcher = dispatcher;

    public Task RunAsync(Action callback) => _dispatcher.InvokeAsync(callback).Task;

    public Task<T> RunAsync<T>(Func<T> callback) => _dispatcher.InvokeAsync(callback).Task;
}
