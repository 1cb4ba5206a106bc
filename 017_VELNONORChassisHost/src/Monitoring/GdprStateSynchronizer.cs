using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using VELNONOR.Chassis.Host.Contracts.Monitoring;
using GDPR.Core;
using Microsoft.Extensions.Options;

namespace VELNONOR.Chassis.Host.Monitoring
{
    public class GdprStateSynchronizer : IGdprStateSynchronizer
    {
        private readonly IObservable<(bool canFunction, bool canMonitor)> _gdpr;

        public bool IsMonitoringEnabled
        {
            get
            {
                // Waits on the first consent value, so a consent stream that never emits blocks
                // the caller; each read subscribes again.
                var tup = _gdpr.Take(1).ToTask().Result;
                // Item2 is canMonitor.
                return tup.Item2;
            }
        }

        public GdprStateSynchronizer(IGDPRCoreClient gdprClient,
            IOptions<MonitorOptions> monitorOptions)
        {
            _gdpr = gdprClient.GDPRForCurrentUser(monitorOptions.Value.AppName);
        }
    }
}
