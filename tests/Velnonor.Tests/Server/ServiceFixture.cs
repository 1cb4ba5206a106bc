using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Velnonor.Licensing.Server;
using Xunit;

namespace Velnonor.Tests.Server
{
    /// <summary>
    /// The Licensing Service started as Program.Main builds it, on 127.0.0.1:4550.
    /// </summary>
    public sealed class ServiceFixture : IAsyncLifetime
    {
        public IHost Host { get; private set; }

        public async Task InitializeAsync()
        {
            Host = Program.CreateHostBuilder(Array.Empty<string>()).Build();
            await Host.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await Host.StopAsync();
            Host.Dispose();
        }
    }

    [CollectionDefinition(Name)]
    public sealed class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
        public const string Name = "Licensing Service";
    }
}
