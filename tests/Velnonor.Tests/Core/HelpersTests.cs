/*
 * Pins the behaviour of the core static helpers: product key format checks, expiry status, trial
 * link building and enum descriptions. Each test calls one helper with fixed input. The expiry
 * theory is the exception, since it builds its dates from DateTime.Now.
 */
using System;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Extensions;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;
using Xunit;

namespace Velnonor.Tests.Core
{
    public class HelpersTests
    {
        [Fact]
        public void Grouped_product_key_with_its_checksum_is_valid()
        {
            Assert.True(ProductKeyValidationHelper.ValidateProductKeyFormat("ABCDE-12345-FGHJK-6786T"));
        }

        [Fact]
        public void Grouped_product_key_with_a_wrong_checksum_is_refused()
        {
            // Differs from the valid key only in its last character, so the checksum alone decides
            // the result.
            Assert.False(ProductKeyValidationHelper.ValidateProductKeyFormat("ABCDE-12345-FGHJK-6786U"));
        }

        [Fact]
        public void Product_key_of_no_known_shape_is_refused()
        {
            Assert.False(ProductKeyValidationHelper.ValidateProductKeyFormat("ABC-123"));
        }

        /// <summary>
        /// The offsets are meant to land in separate bands: one day past, ten days ahead, and
        /// ninety days ahead.
        /// </summary>
        [Theory]
        [InlineData(-1, ExpirationDateStatus.Expired)]
        [InlineData(10, ExpirationDateStatus.AboutToExpire)]
        [InlineData(90, ExpirationDateStatus.Ok)]
        public void Expiration_status_follows_the_date(int daysFromNow, ExpirationDateStatus expected)
        {
            Assert.Equal(expected, ExpirationDateHelper.GetExpirationStatus(DateTime.Now.AddDays(daysFromNow)));
        }

        [Fact]
        public void No_expiration_date_never_expires()
        {
            Assert.Equal(ExpirationDateStatus.Ok, ExpirationDateHelper.GetExpirationStatus(null));
        }

        [Fact]
        public void Trial_link_is_built_from_the_default_url_manager_setting()
        {
            // From "APP" and "es" the expected link is the base address, then "/APP_es".
            Assert.Equal("https://urlmanager.vendor-cloud.example/api/v1/APP_es", UrlManagerHelper.GetTrialUrl("APP", "es"));
        }

        [Fact]
        public void License_status_description_comes_from_the_i18n_resources()
        {
            // Passes as long as the description text contains no "[[" marker.
            Assert.DoesNotContain("[[", LicenseStatus.None.GetDescription());
        }
    }
}
