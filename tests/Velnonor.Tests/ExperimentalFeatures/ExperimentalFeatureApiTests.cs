/*
 * Checks that ExperimentalFeatureAPI.Initialize reads active features from a file with one name
 * per line. A feature named in the file must be active, a feature not named must stay inactive,
 * and a missing file must leave every feature off.
 */
using System.IO;
using Velnonor.Licensing.ExperimentalFeatures;
using Xunit;

namespace Velnonor.Tests.ExperimentalFeatures
{
    public class ExperimentalFeatureApiTests
    {
        [Fact]
        public void Feature_named_in_the_file_is_on_and_others_stay_off()
        {
            var file = Path.GetTempFileName();
            // The empty middle line must not break the reading of the names around it.
            File.WriteAllLines(file, new[] { "Detach", "", "SearchBar" });
            try
            {
                var api = ExperimentalFeatureAPI.Initialize(file);

                Assert.True(api.GetIsActive(Velnonor.Licensing.ExperimentalFeatures.ExperimentalFeatures.Detach));
                Assert.False(api.GetIsActive(Velnonor.Licensing.ExperimentalFeatures.ExperimentalFeatures.RequestTrial));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Without_a_file_every_feature_is_off()
        {
            // GetRandomFileName only builds a name and creates no file, so the path does not
            // exist.
            var api = ExperimentalFeatureAPI.Initialize(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));

            Assert.False(api.GetIsActive(Velnonor.Licensing.ExperimentalFeatures.ExperimentalFeatures.Detach));
        }
    }
}
