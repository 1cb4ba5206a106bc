/*
 * Builds licensing app-to-server gRPC clients, each one a new client object over the Channel that
 * the injected GrpcChannelManager exposes when CreateClient is called.
 */
using Velnonor.Licensing.BackgroundApp.Managers;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;

namespace Velnonor.Licensing.BackgroundApp.Factories
{
    internal sealed class AppToServerFactory : IAppToServerFactory
    {
        private readonly GrpcChannelManager _channelManager;
        
        public AppToServerFactory(GrpcChannelManager channelManager)
        {
            _channelManager = channelManager;
        }

        public LicensingAppToServerAPI.LicensingAppToServerAPIClient CreateClient()
        {
            return new LicensingAppToServerAPI.LicensingAppToServerAPIClient(_channelManager.Channel);
        }
    }
}
