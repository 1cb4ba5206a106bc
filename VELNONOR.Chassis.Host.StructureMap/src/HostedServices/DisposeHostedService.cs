/*
 * Disposes the StructureMap container when the host stops, and also when an unhandled exception
 * reaches the app domain after startup, logging that exception first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace VELNONOR.Chassis.Host.StructureMap.HostedServices
{
    public class DisposeHostedService : IHostedService
    {
        private readonly ILogger _logger;
        private readonly global::StructureMap.IContainer _container;

        public DisposeHostedService(ILogger<DisposeHostedService> logger, global::StructureMap.IContainer container)
        {
            _logger = logger;
            _container = container;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // Subscribed only once the host starts, so exceptions thrown before StartAsync do not
            // lead to disposal; the handler is not removed here.
            AppDomain.CurrentDomain.UnhandledException += (_, args) => DisposeContainer(args.ExceptionObject);

            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            DisposeContainer();

            return Task.CompletedTask;
        }

        private void DisposeContainer(object? exceptionObject = null)
        {
            _logger.LogInformation("Going to Dispose StructureMap Container");

            // Only the unhandled-exception path passes an object; StopAsync passes null, so no
            // error is logged on a normal stop.
            if (exceptionObject is Exception exception)
                _logger.LogError(exception, "Unhandled Exception", "DisposeHostedService");

            _container.Dispose();
        }
    }
}
