using Velnonor.Licensing.Core;

namespace Velnonor.Licensing.Ux.Helpers
{
    /// <summary>
    /// A trial with zero days left still passes. Only negative days or an exhausted state fail it.
    /// </summary>
    public static class GenericHelper
    {
        /// <summary>
        /// Validate Trial Status
        /// </summary>
        internal static bool ValidateTrialStatus(TemporaryFeatureInfo TrialFeatureInfo)
        {
            //True when no trial is found, or when the trial still has days left and is not exhausted
            return TrialFeatureInfo == null || (TrialFeatureInfo.DaysLeft >= 0 && TrialFeatureInfo.State != LicenseState.Expired);
        }
    }
}
