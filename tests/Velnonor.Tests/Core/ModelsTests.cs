using Velnonor.Licensing.Models;
using Xunit;

namespace Velnonor.Tests.Core
{
    public class ModelsTests
    {
        [Fact]
        public void Product_with_a_missing_feature_is_partially_logged_in()
        {
            var result = new LoggedInResult(new[] { new LicenseFeature(1) }, new[] { new LicenseFeature(2) });

            Assert.Equal(LoginState.PartiallyLoggedIn, result.State);
            Assert.Equal(new[] { 2 }, result.NotLoggedInFeatureIds);
        }

        [Fact]
        public void Login_result_succeeds_only_when_logged_in()
        {
            Assert.True(new LoginLicenseResult { LoginStatus = LoginState.LoggedIn }.Success);
            Assert.False(new LoginLicenseResult(LoginState.PartiallyLoggedIn, 1, 2, null).Success);
        }
    }
}
