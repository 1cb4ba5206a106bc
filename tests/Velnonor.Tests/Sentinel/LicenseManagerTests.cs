using System;
using System.Linq;
using Aladdin.HASP;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Sentinel.Managers;
using Xunit;
using ReadonlyLicenseManager = Velnonor.Licensing.Sentinel.Managers.ReadonlyLicenseManager;
using SentinelConfigurationManager = Velnonor.Licensing.Sentinel.Managers.SentinelConfigurationManager;
using SentinelLicenseManager = Velnonor.Licensing.Sentinel.Managers.SentinelLicenseManager;

namespace Velnonor.Tests.Sentinel
{
    /// <summary>Licence jobs of 014 on the Sentinel stand-in, whose key store is empty.</summary>
    public class LicenseManagerTests
    {
        private const string VendorCode = "VENDOR_CODE_PLACEHOLDER";

        private static ReadonlyLicenseManager NewReadonlyManager()
        {
            var manager = new ReadonlyLicenseManager(new SentinelConfigurationManager(), new HaspWrapper());
            manager.AddVendorCode("VENDOR_ID_PLACEHOLDER", VendorCode);
            return manager;
        }

        [Fact]
        public void Login_of_a_product_is_refused_as_not_logged_in()
        {
            using (var logins = new LogInManager())
            {
                var manager = new SentinelLicenseManager(Guid.NewGuid(), VendorCode, logins);
                var product = new LicenseProduct(7, "Product", false, new[] { new LicenseFeature(101) }.ToList());

                var result = manager.LoginProduct("123456", 7, product, FeatureOccupationStrategy.Simple);

                Assert.Equal(LoginState.NotLoggedIn, result.LoginStatus);
                Assert.False(manager.HasAnyLoggedInFeatures());
            }
        }

        [Fact]
        public void Licenses_info_of_an_empty_key_store_is_empty()
        {
            Assert.Empty(NewReadonlyManager().GetLicensesInfo());
        }

        [Fact]
        public void Applying_a_V2C_is_refused_with_its_status()
        {
            var v2c = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><hasp_info><haspscope><hasp id=\"123456\" /></haspscope><v2c>AAAA</v2c></hasp_info>";

            var result = (HaspOperationResult)NewReadonlyManager().ApplyV2C(v2c);

            Assert.False(result.Success);
            Assert.Equal(LicenseUpdateResultStatus.Error, result.UpdateStatus);
            Assert.Equal(HaspStatus.KeyIdNotFound, result.ResponseStatus);
            Assert.Equal(HaspStatus.KeyIdNotFound.ToString(), result.Message);
        }

        [Fact]
        public void Heartbeat_answers_that_the_licence_manager_is_alive()
        {
            var status = NewReadonlyManager().HeartBeat();

            Assert.True(status.Alive);
            Assert.Equal((int)HaspStatus.StatusOk, status.StatusCode);
        }

        [Fact]
        public void Heartbeat_without_a_vendor_code_answers_unknown_vendor_code()
        {
            var status = new ReadonlyLicenseManager(new SentinelConfigurationManager(), new HaspWrapper()).HeartBeat();

            Assert.False(status.Alive);
            Assert.Equal((int)HaspStatus.UnknownVcode, status.StatusCode);
        }

        [Fact]
        public void Transfer_of_a_key_answers_the_transfer_status()
        {
            var manager = new Velnonor.Licensing.Sentinel.SentinelLicenseManager(
                new SentinelManagerInitializationArgs(VendorCode, new LicenseFeature(1), FeatureOccupationStrategy.Simple));

            var result = (HaspOperationResult)manager.TransferHaspKey("123456");

            Assert.False(result.Success);
            Assert.Equal(HaspStatus.KeyIdNotFound, result.ResponseStatus);
        }

        [Fact]
        public void Status_text_comes_from_the_resources()
        {
            Assert.Equal("Wrong vendor code", HaspStatus.UnknownVcode.GetDescription());
        }
    }
}
