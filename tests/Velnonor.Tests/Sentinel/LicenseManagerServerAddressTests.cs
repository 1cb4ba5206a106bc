using System.Collections.Generic;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel;
using Xunit;

namespace Velnonor.Tests.Sentinel
{
    /// <summary>The licence manager's server addresses as the Manager Tool's network licence step reads and changes them,
    /// through the Admin API stand-in; it runs in the service's collection, alone, as the configuration tests do.</summary>
    [Collection(Velnonor.Tests.Server.ServiceCollection.Name)]
    public class LicenseManagerServerAddressTests
    {
        [Fact]
        public void Server_address_that_is_added_is_read_back_and_the_old_list_put_back()
        {
            var manager = new SentinelLicenseManager(
                new SentinelManagerInitializationArgs("VENDOR_CODE_PLACEHOLDER", new LicenseFeature(1), FeatureOccupationStrategy.Simple));
            var before = manager.GetServerAddresses().Data;
            try
            {
                Assert.True(manager.AddServerAddresses(new List<string> { "licence-server.local" }).Data);
                Assert.Contains("licence-server.local", manager.GetServerAddresses().Data);

                Assert.True(manager.AddServerAddresses(before, true).Data);
                Assert.Equal(before, manager.GetServerAddresses().Data);
            }
            finally
            {
                manager.AddServerAddresses(before, true);
            }
        }
    }
}
