/*
 * Hands the stored command-line arguments to either a bare web API host builder or a preconfigured
 * default one, and turns null arguments into an empty array.
 */
using VELNONOR.Chassis.Host.Contracts;
using VELNONOR.Chassis.Host.Contracts.Hosting.WebApi;
using VELNONOR.Chassis.Host.Hosting.WebApi;

namespace VELNONOR.Chassis.Host
{
    public class ChassisHostBuilder : IChassisHostBuilder
    {
        private readonly string[] _args;

        public IWebApiHostBuilder ForWebApi() => new WebApiHostBuilder(_args);

        public IWebApiHostBuilder DefaultWebApi() => new DefaultWebApiHostBuilder(_args).Create();

        public ChassisHostBuilder(string[] args = null)
        {
            _args = args ?? new string[0];
        }
    }
}
