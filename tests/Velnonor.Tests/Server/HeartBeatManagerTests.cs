using System;
using System.Collections.Concurrent;
using System.Threading;
using Velnonor.Licensing.Server.Managers.HeartBeat;
using Velnonor.Licensing.Server.Services;
using Xunit;
using ClientType = Velnonor.Licensing.Server.Managers.HeartBeat.HeartBeat;

namespace Velnonor.Tests.Server
{
    public class HeartBeatManagerTests
    {
        private sealed class Clock : ISystemTime
        {
            public DateTime Now = DateTime.UtcNow;

            public DateTime GetCurrentTime() => Now;

            public DateTime GetCurrentTimeInUtc() => Now;
        }

        /// <summary>Stands for the licensing client's logout (LicensingClientHeartBeatOutdatedAction).</summary>
        private sealed class Logout : IHeartBeatOutdatedAction
        {
            public readonly ConcurrentQueue<Guid> Clients = new ConcurrentQueue<Guid>();

            public ClientType SupportedHeartBeatClient => ClientType.LicensingClient;

            public void ProcessOutdatedClient(Guid clientId) => Clients.Enqueue(clientId);
        }

        [Fact]
        public void ClientWithoutAHeartBeatFor90SecondsIsLoggedOut()
        {
            var clock = new Clock();
            var logout = new Logout();
            using var manager = new HeartBeatManager(clock, new[] { logout }, heartBeatIntervalSeconds: 1, heartBeatValidateSeconds: 90);
            Guid silent = Guid.NewGuid(), beating = Guid.NewGuid();
            manager.SubscribeClient(silent, ClientType.LicensingClient);
            manager.SubscribeClient(beating, ClientType.LicensingClient);

            clock.Now += TimeSpan.FromSeconds(60);
            manager.RegisterHeartBeat(beating, ClientType.LicensingClient);
            clock.Now += TimeSpan.FromSeconds(30);

            Assert.True(SpinWait.SpinUntil(() => manager.CurrentConnectedClients.Current == 1, TimeSpan.FromSeconds(5)));
            Assert.Equal(new[] { silent }, logout.Clients);
        }
    }
}
