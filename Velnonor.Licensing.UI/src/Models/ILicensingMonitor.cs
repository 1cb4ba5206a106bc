/*
 * Declares a disposable source of licensing change notifications for containers that are added,
 * removed or changed, and for service status. Handlers are settable properties, and each Invoke
 * method is paired by name with one of them. UpdateAsync takes a batch of license models. The
 * driver-state invoker takes a DriverStatus rather than a ServiceStatus.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Monitor;

namespace Velnonor.Licensing.UI.Models;

public interface ILicensingMonitor : IDisposable
{
    ServiceStatus ServiceStatus { get; }
    EventHandler<LicensingChangeArgs> OnContainerAdded { get; set; }
    EventHandler<LicensingChangeArgs> OnContainerRemoved { get; set; }
    EventHandler<LicensingUpdateChangeArgs> OnContainerChanged { get; set; }
    EventHandler<ServiceStatus> OnServiceStateChanged { get; set; }

    void InvokeOnContainerAdded(LicensingChangeArgs licensingChangeArgs);
    void InvokeOnContainerRemoved(LicensingChangeArgs licensingChangeArgs);
    void InvokeOnContainerChanged(LicensingUpdateChangeArgs licensingUpdateChangeArgs);
    void InvokeOnDriverStateChanged(DriverStatus driverRunningState);

    Task UpdateAsync(IEnumerable<LicenseModel> model);
}
