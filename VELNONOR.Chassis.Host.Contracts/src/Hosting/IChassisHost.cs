/*
 * A contract for a built host that runs asynchronously, is disposed afterwards, and whose RunAsync
 * yields an int.
 */
using System;
using System.Threading.Tasks;

namespace VELNONOR.Chassis.Host.Contracts.Hosting
{
    public interface IChassisHost : IDisposable
    {
        Task RunWithNoHandlingAsync();
        Task<int> RunAsync(Action<Exception> handler = null);
    }
}
