/*
 * Wraps another hosted service and logs before and after its start and stop, passing the
 * cancellation token through unchanged. The logger category comes from the wrapped service's type,
 * so entries appear under that service rather than the wrapper.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace VELNONOR.Chassis.Host.Hosting;

internal class StartStopLoggingDecoratorHostedService : IHostedService
{
    private readonly IHostedService _hostedService;
    private readonly ILogger _logger;
    private readonly Type _hostedServiceType;

    public StartStopLoggingDecoratorHostedService(IHostedService hostedService, ILoggerFactory loggerFactory)
    {
        _hostedService = hostedService;
        _logger = loggerFactory.CreateLogger(_hostedService.GetType());
        _hostedServiceType = _hostedService.GetType();
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation($"Starting: {_hostedServiceType.Name}.");

        // If the wrapped call throws, the exception propagates and the matching Started or Stopped
        // line is not written.
        await _hostedService.StartAsync(cancellationToken);

        _logger.LogInformation($"Started: {_hostedServiceType.Name}.");
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation($"Stopping: {_hostedServiceType.Name}.");

        await _hostedService.StopAsync(cancellationToken);

        _logger.LogInformation($"Stopped: {_hostedServiceType.Name}.");
    }
}
