/*
 * Holds the feature id used for trial features, 999.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public static class LicenseConstants
    {
        public const int TrialFeatureId = 999;
    }
}
