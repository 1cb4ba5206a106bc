/*
 * Subscribes to the consent stream for the configured app name and keeps the latest monitoring
 * flag in a volatile field, which the property reads.
 */
using System;
using System.Reactive.Linq;
using VELNONOR.Chassis.Host.Contracts.Monitoring;
using GDPR.Core;
using Microsoft.Extensions.Options;

namespace VELNONOR.Chassis.Host.Monitoring
{
    public class GdprStateSynchronizer : IGdprStateSynchronizer
    {
        private readonly IObservable<(bool canFunction, bool canMonitor)> _gdpr;
        private volatile bool _canMonitor;

        public bool IsMonitoringEnabled
        {
            get
            {
                // Returns the latest consent value seen; monitoring stays off until one arrives.
                return _canMonitor;
            }
        }

        public GdprStateSynchronizer(IGDPRCoreClient gdprClient,
            IOptions<MonitorOptions> monitorOptions)
        {
            _gdpr = gdprClient.GDPRForCurrentUser(monitorOptions.Value.AppName);
            // Each emitted pair overwrites the flag with its canMonitor part, so later values
            // replace earlier ones, and canFunction is ignored here.
            _gdpr.Subscribe(t => _canMonitor = t.canMonitor);
        }
    }
}
