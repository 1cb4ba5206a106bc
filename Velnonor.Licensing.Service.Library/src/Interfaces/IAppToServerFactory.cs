using Velnonor.Licensing.Service.Library.AppToServer;

namespace Velnonor.Licensing.Service.Library.Interfaces
{
    /// <summary>
    /// Creates clients of the licensing service's manager API (AppToServer).
    /// </summary>
    public interface IAppToServerFactory
    {
        LicensingAppToServerAPI.LicensingAppToServerAPIClient CreateClient();
    }
}
