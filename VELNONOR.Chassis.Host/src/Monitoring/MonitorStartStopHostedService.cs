/*
 * Brackets application startup and shutdown with Application Insights request operations, and
 * emits lifecycle events and log lines. StartAsync opens a start operation and subscribes to the
 * host lifetime tokens. When ApplicationStarted fires, the start operation is disposed, which ends
 * and records it. StopAsync opens a stop operation, which OnStopped disposes once
 * ApplicationStopped fires. The handlers rely on the host calling StartAsync before
 * ApplicationStarted and StopAsync before ApplicationStopped.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace VELNONOR.Chassis.Host.Monitoring
{
    internal class MonitorStartStopHostedService : IHostedService
    {
        private readonly ILogger _logger;
        private readonly IHostApplicationLifetime _appLifetime;
        private readonly TelemetryClient _telemetry;

        /// <summary>
        /// Held open between StartAsync and OnStarted, so the recorded operation's duration spans
        /// the rest of startup.
        /// </summary>
        private IOperationHolder<RequestTelemetry> _startAppOperation = null;
        /// <summary>
        /// Set in StopAsync and disposed in OnStopped, so its duration covers the shutdown steps
        /// between them.
        /// </summary>
        private IOperationHolder<RequestTelemetry> _stopAppOperation = null;

        public MonitorStartStopHostedService(ILogger<MonitorStartStopHostedService> logger,
            IHostApplicationLifetime appLifetime,
            TelemetryClient telemetry)
        {
            _logger = logger;
            _appLifetime = appLifetime;
            _telemetry = telemetry;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            _startAppOperation = _telemetry.StartOperation<RequestTelemetry>("StartApplication");

            _logger.LogInformation("MonitorStartStopHostedService: StartAsync has been called.");
            _telemetry.TrackEvent("Application Starting");
            // Registering here rather than in the constructor ties each callback to a start
            // operation that already exists.
            _appLifetime.ApplicationStarted.Register(OnStarted);
            _appLifetime.ApplicationStopping.Register(OnStopping);
            _appLifetime.ApplicationStopped.Register(OnStopped);

            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            _stopAppOperation = _telemetry.StartOperation<RequestTelemetry>("StopApplication");
            _telemetry.TrackEvent("Application Stopped");
            _logger.LogInformation("Application StopAsync has been called.");
            return Task.CompletedTask;
        }

        private void OnStarted()
        {
            _startAppOperation.Dispose();
            _telemetry.TrackEvent("Application Started");
            _logger.LogInformation("Application OnStarted has been called.");
        }

        private void OnStopping()
        {
            _telemetry.TrackEvent("Application Stopping");
            _logger.LogInformation("Application OnStopping has been called.");
        }

        private void OnStopped()
        {
            _stopAppOperation.Dispose();
            _telemetry.TrackEvent("Application Stopping");
            _logger.LogInformation("Application OnStopped has been called.");
        }
    }
}
