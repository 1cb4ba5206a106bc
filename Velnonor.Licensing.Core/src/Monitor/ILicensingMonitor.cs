/*
 * Declares a licensing monitor that exposes driver and service status, plus events for containers
 * being added, removed or changed and for driver state changes. The events are settable
 * EventHandler properties rather than C# event members, and the Invoke methods let outside code
 * raise them. UpdateAsync takes a collection of licence models and returns a Task.
 */
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velnonor.Licensing.Core.Monitor
{
    public interface ILicensingMonitor
    {
        DriverStatus Status { get; }

        /// <summary>
        /// The driver status with the monitor's attempts to start the service; raised with
        /// OnServiceStateChanged whenever it changes.
        /// </summary>
        ServiceStatus ServiceStatus { get; }
        /// <summary>
        /// As a plain property, assigning with = replaces every handler already attached, while +=
        /// adds one alongside them.
        /// </summary>
        EventHandler<ServiceStatus> OnServiceStateChanged { get; set; }

        EventHandler<LicensingChangeArgs> OnContainerAdded { get; set; }
        EventHandler<LicensingChangeArgs> OnContainerRemoved { get; set; }
        EventHandler<LicensingUpdateChangeArgs> OnContainerChanged { get; set; }
        EventHandler<DriverStatus> OnDriverStateChanged { get; set; }

        void InvokeOnContainerAdded(LicensingChangeArgs licensingChangeArgs);
        void InvokeOnContainerRemoved(LicensingChangeArgs licensingChangeArgs);
        void InvokeOnContainerChanged(LicensingUpdateChangeArgs licensingUpdateChangeArgs);
        void InvokeOnDriverStateChanged(DriverStatus driverRunningState);
        Task UpdateAsync(IEnumerable<LicenseModel> model);
    }
}
