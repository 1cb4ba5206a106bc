/*
 * Wraps a built IHost and turns the way its run ended into an integer exit code. RunAsync waits
 * for the host to stop and keeps any non-zero Environment.ExitCode already set. Otherwise it calls
 * the optional handler and maps the task status to a code.
 */
using Microsoft.Extensions.Hosting;
using VELNONOR.Chassis.Host.Contracts.Hosting;

namespace VELNONOR.Chassis.Host.Hosting;

internal class ChassisHost : IChassisHost
{
    private readonly IHost _host;

    public ChassisHost(IHost host)
    {
        _host = host;
    }

    /// <summary>
    /// ContinueWith with an async lambda yields Task&lt;Task&lt;int&gt;&gt;, hence the double
    /// await. The continuation runs whether the run completed, faulted or was canceled.
    /// </summary>
    public async Task<int> RunAsync(Action<Exception> handler = null)
        => await await RunWithNoHandlingAsync()
            .ContinueWith(async x =>
            {
                var isExitCodeUnset = Environment.ExitCode == 0;

                return isExitCodeUnset
                    ? await Handling(handler)
                    : Environment.ExitCode;

                async Task<int> Handling(Action<Exception> action)
                {
                    try
                    {
                        action?.Invoke(x.Exception);
                    }
                    catch { }

                    // The handler gets x.Exception, which is null unless the run faulted, and
                    // anything it throws is swallowed. A run that throws prints the exception,
                    // stops the host and returns -1001.
                    return x.Status switch
                    {
                        TaskStatus.Canceled => -1000,
                        TaskStatus.Faulted => await Faulted(x.Exception),
                        TaskStatus.RanToCompletion => 0,
                        _ => -1002
                    };
                }

                async Task<int> Faulted(AggregateException aggregateException)
                {
                    Console.WriteLine(aggregateException);
                    await _host.StopAsync();

                    return -1001;
                }
            });

    public Task RunWithNoHandlingAsync() => _host.RunAsync();

    public void Dispose()
    {
        _host?.Dispose();
    }
}
