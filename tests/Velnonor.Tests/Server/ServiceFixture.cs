using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Velnonor.Licensing.Server;
using Xunit;

namespace Velnonor.Tests.Server
{
    /// <summary>
    /// The Licensing Service started as Program.Main builds it, on 127.0.0.1:4550, with the License
    /// Manager it calls back already running.
    /// </summary>
    public sealed class ServiceFixture : IAsyncLifetime
    {
        public IHost Host { get; private set; }

        public ManagerReceiver Manager { get; private set; }

        public async Task InitializeAsync()
        {
            Manager = new ManagerReceiver();
            Host = Program.CreateHostBuilder(Array.Empty<string>()).Build();
            await Host.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await Host.StopAsync();
            Host.Dispose();
            Manager.Dispose();
        }
    }

    /// <summary>Runs alone: other tests change the same licence manager configuration.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
        public const string Name = "Licensing Service";
    }
}
