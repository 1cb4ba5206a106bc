/*
 * Forwards license update progress from the update manager to the connected app as a hosted
 * service. StartAsync attaches three handlers and StopAsync detaches the same ones, so events
 * raised outside that window are not forwarded. Queued and start events each send a status change
 * for the container id. The end event sends a NotUpdating status followed by the converted update
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using Velnonor.Licensing.Server.Clients;
using Velnonor.Licensing.Server.Converters;
using Velnonor.Licensing.Server.Managers;
using Velnonor.Licensing.Service.Library.ServerToApp;
using Microsoft.Extensions.Hosting;

namespace Velnonor.Licensing.Server.Monitors
{
    internal class UpdateMonitor : IHostedService
    {
        private readonly LicensingServerToAppClient _appClient;
        private readonly ILicensingUpdateManager _updateManager;

        public UpdateMonitor(LicensingServerToAppClient client, ILicensingUpdateManager updateManager)
        {
            _appClient = client;
            _updateManager = updateManager;
        }

        /// <summary>
        /// Each call attaches the handlers again, so StartAsync has to be paired with StopAsync or
        /// every message would be sent more than once.
        /// </summary>
        public Task StartAsync(CancellationToken cancellationToken)
        {
            _updateManager.LicenseQueued += _updateManager_LicenseQueued;
            _updateManager.LicenseUpdateStart += _updateManager_LicenseUpdateStart;
            _updateManager.LicenseUpdateEnd += _updateManager_LicenseUpdateEnd;

            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            _updateManager.LicenseQueued -= _updateManager_LicenseQueued;
            _updateManager.LicenseUpdateStart -= _updateManager_LicenseUpdateStart;
            _updateManager.LicenseUpdateEnd -= _updateManager_LicenseUpdateEnd;

            return Task.CompletedTask;
        }

        /// <summary>
        /// The event's string argument is used directly as the license id in the request.
        /// </summary>
        private void _updateManager_LicenseQueued(object sender, string containerId)
        {
            _appClient.LicenseStatusChanged(new LicenseStatusChangedRequest
            {
                LicenseId = containerId,
                Status = LicenseUpdateStatusEnum.Queued
            });
        }

        /// <summary>
        /// The status change is sent before the result, so the app sees the license leave the
        /// updating state before it receives the outcome.
        /// </summary>
        private void _updateManager_LicenseUpdateEnd(object sender, Core.Model.LicenseUpdateResultModel e)
        {
            _appClient.LicenseStatusChanged(new LicenseStatusChangedRequest
            {
                LicenseId = e.Id,
                Status = LicenseUpdateStatusEnum.NotUpdating
            });

            _appClient.LicenseUpdateResult(new LicenseUpdateResultRequest
            {
                LicenseId = e.Id,
                Result = ModelConverter.Convert(e.Status)
            });
        }

        /// <summary>
        /// Marks the license as updating for the container id named by the event.
        /// </summary>
        private void _updateManager_LicenseUpdateStart(object sender, string containerId)
        {
            _appClient.LicenseStatusChanged(new LicenseStatusChangedRequest
            {
                LicenseId = containerId,
                Status = LicenseUpdateStatusEnum.Updating
            });
        }
    }
}
