/*
 * Contract for obtaining the host data string from a license manager.
 */
namespace Velnonor.Licensing.Ux.Infrastructure
{
    public interface IHostDataProvider
    {
        string GetHostData();
    }
}
