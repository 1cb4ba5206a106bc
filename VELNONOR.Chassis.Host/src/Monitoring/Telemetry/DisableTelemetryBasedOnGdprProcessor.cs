/*
 * Sits in the Application Insights processor chain and drops every item while GDPR checking
 * applies and the synchronizer reports monitoring disabled. All other items pass to the next
 * processor.
 */
using VELNONOR.Chassis.Host.Contracts.Monitoring;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Options;

namespace VELNONOR.Chassis.Host.Monitoring.Telemetry
{
    public class DisableTelemetryBasedOnGdprProcessor : ITelemetryProcessor 
    {
        private readonly IGdprStateSynchronizer _gdprStateSynchronizer;
        private readonly MonitorOptions _monitorOptions;

        private ITelemetryProcessor Next { get; set; }

        /// <summary>
        /// For example, a GdprUserType of NotEuropean makes this false, so items always pass
        /// whatever the synchronizer reports.
        /// </summary>
        private bool IsToCheckGdpr =>
            _monitorOptions is not null && _monitorOptions.GdprUserType != MonitorGdprUserType.NotEuropean;

        public DisableTelemetryBasedOnGdprProcessor(ITelemetryProcessor next,
            IGdprStateSynchronizer gdprStateSynchronizer,
            IOptions<MonitorOptions> monitorOptions)
        {
            _gdprStateSynchronizer = gdprStateSynchronizer;
            _monitorOptions = monitorOptions.Value;
            Next = next;
        }

        public void Process(ITelemetry item)
        {
            // Returning without calling Next discards the item, since no later processor receives
            // it.
            if (!OKtoSend(item))
                return;

            this.Next.Process(item);
        }

        private bool OKtoSend(ITelemetry item)
        {
            var okToSend = true;

            // The synchronizer is consulted only when checking applies.
            if (IsToCheckGdpr && !_gdprStateSynchronizer.IsMonitoringEnabled)
            {
                okToSend = false;
            }

            return okToSend;
        }
    }
}
