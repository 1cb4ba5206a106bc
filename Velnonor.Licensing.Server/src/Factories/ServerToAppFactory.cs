/*
 * Builds gRPC clients for the licensing server-to-app API, each one over the channel exposed by
 * the injected GrpcChannelManager.
 */
using Velnonor.Licensing.Server.Managers;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Licensing.Server.Factories
{
    internal sealed class ServerToAppFactory : IServerToAppFactory
    {
        private readonly GrpcChannelManager _channelManager;

        public ServerToAppFactory(GrpcChannelManager channelManager)
        {
            _channelManager = channelManager;
        }

        /// <summary>
        /// Explicit interface implementation, so it is callable only through IServerToAppFactory.
        /// </summary>
        LicensingServerToAppAPI.LicensingServerToAppAPIClient IServerToAppFactory.CreateClient()
        {
            return new LicensingServerToAppAPI.LicensingServerToAppAPIClient(_channelManager.Channel);
        }
    }
}
