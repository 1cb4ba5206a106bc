/*
 * Registers Application Insights telemetry, a telemetry initializer and a hosted service that
 * tracks application start and stop. GDPR-based filtering is wired in only when an options
 * callback is given.
 */
using System;
using VELNONOR.Chassis.Host.Contracts.Monitoring;
using VELNONOR.Chassis.Host.Monitoring.Telemetry;
using GDPR.Core;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace VELNONOR.Chassis.Host.Monitoring.Extensions
{
    public static class MonitoringRegistrationExtensions
    {
        public static IServiceCollection AddMonitoring(this IServiceCollection services,
            IConfiguration configuration,
            Action<MonitorOptions> monitorOptions = null)
        {
            // Without a callback, neither the GDPR services nor the filtering processor are
            // registered, so telemetry is never suppressed on GDPR grounds.
            if (monitorOptions is not null)
            {
                services.Configure(monitorOptions);
                services.AddSingleton<IGdprStateSynchronizer, GdprStateSynchronizer>();
                // The client instance is built here at registration time rather than lazily by the
                // container.
                services.AddSingleton<IGDPRCoreClient>(new GDPRCoreClientFactory().NewGDPRCoreClient());
                services.AddApplicationInsightsTelemetryProcessor<DisableTelemetryBasedOnGdprProcessor>();
            }

            services.AddApplicationInsightsTelemetry(options =>
            {
                // A null configuration leaves the connection string null.
                options.ConnectionString =  configuration?["ApplicationInsights:ConnectionString"];
            });

            services.AddSingleton<ITelemetryInitializer, AppTelemetryInitializer>();
            services.AddHostedService<MonitorStartStopHostedService>();
            
            return services;
        }

    }
}
