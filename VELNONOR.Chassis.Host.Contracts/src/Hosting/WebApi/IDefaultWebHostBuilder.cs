/*
 * A factory contract whose only method returns a web API host builder.
 */
namespace VELNONOR.Chassis.Host.Contracts.Hosting.WebApi
{
    public interface IDefaultWebHostBuilder
    {
        IWebApiHostBuilder Create();
    }
}
