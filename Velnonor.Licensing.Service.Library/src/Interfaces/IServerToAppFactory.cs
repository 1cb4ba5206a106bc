/*
 * Creates gRPC clients for calling the server-to-app API.
 */
using Grpc.Core;
using Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Licensing.Service.Library.Interfaces
{
    public interface IServerToAppFactory
    {
        LicensingServerToAppAPI.LicensingServerToAppAPIClient CreateClient();
    }
}
