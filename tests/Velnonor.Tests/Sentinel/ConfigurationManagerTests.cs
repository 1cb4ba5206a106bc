using System.Linq;
using Velnonor.Licensing.Sentinel.Managers;
using Velnonor.Licensing.Sentinel.Model;
using Xunit;

namespace Velnonor.Tests.Sentinel
{
    /// <summary>The local licence manager's configuration through the Admin API stand-in; each test puts back what it changed.
    /// It runs in the service's collection, alone: the service changes the same configuration, and a busy thread pool
    /// runs out the configuration manager's one-second request timeout.</summary>
    [Collection(Velnonor.Tests.Server.ServiceCollection.Name)]
    public class ConfigurationManagerTests
    {
        private readonly SentinelConfigurationManager _manager = new SentinelConfigurationManager();

        [Fact]
        public void Remote_access_that_is_set_is_read_back()
        {
            var before = _manager.GetConfiguration().Data.AccessFromRemote;
            try
            {
                Assert.True(_manager.EnableAccessFromRemoteClient(RemoteAccess.Split).Data);

                Assert.Equal(RemoteAccess.Split, _manager.GetConfiguration().Data.AccessFromRemote);
            }
            finally
            {
                _manager.EnableAccessFromRemoteClient(before);
            }
        }

        [Fact]
        public void Server_addresses_that_are_set_replace_the_old_ones()
        {
            var before = _manager.GetConfiguration().Data.ServerAddresses;
            try
            {
                _manager.AddServerAddress("old-licence-server");
                Assert.True(_manager.SetServerAddresses(new[] { "licence-server" }).Data);

                Assert.Equal(new[] { "licence-server" }, _manager.GetConfiguration().Data.ServerAddresses);
            }
            finally
            {
                _manager.SetServerAddresses(before);
            }
        }

        [Fact]
        public void Cleared_server_addresses_are_not_read_back()
        {
            var before = _manager.GetConfiguration().Data.ServerAddresses;
            try
            {
                _manager.SetServerAddresses(new[] { "licence-server" });
                Assert.True(_manager.ClearRemoteServerAddresses().Data);

                Assert.Empty(_manager.GetConfiguration().Data.ServerAddresses);
            }
            finally
            {
                _manager.SetServerAddresses(before);
            }
        }
    }
}
