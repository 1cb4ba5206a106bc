/*
 * The entry point, offering two ways to obtain a web API host builder.
 */
using VELNONOR.Chassis.Host.Contracts.Hosting.WebApi;

namespace VELNONOR.Chassis.Host.Contracts
{
    public interface IChassisHostBuilder
    {
        IWebApiHostBuilder ForWebApi();
        IWebApiHostBuilder DefaultWebApi();
    }
}
