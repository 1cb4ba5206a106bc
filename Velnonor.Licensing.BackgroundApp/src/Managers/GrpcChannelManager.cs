using Grpc.Core;
using Velnonor.Licensing.Communications;

namespace Velnonor.Licensing.BackgroundApp.Managers
{
    /// <summary>
    /// Holds the channel to the Licensing Service (127.0.0.1:4550, TLS with the client
    /// certificate); every client of the service that the app makes shares it.
    /// </summary>
    internal class GrpcChannelManager
    {
        public ChannelBase Channel => ClientFactory.ServiceChannel;
    }
}
