/*
 * Carries an application's name, version, code, trial length and trial features into the licensing
 * UI. Either constructor fills TrialFeature and TrialRange together so the two agree from the
 * start, but setting either property later does not update the other. Culture is never set by a
 * constructor and stays null until a caller assigns it.
 */
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Ux.Model
{
    public class ApplicationArguments
    {
        public ApplicationArguments(string applicationName, string applicationVersion, int trialLength, int trialFeature,
            string applicationCode)
        {
            ApplicationName        = applicationName;
            ApplicationVersion     = applicationVersion;
            TrialLength            = trialLength;
            ApplicationCode        = applicationCode;
            SetTrialFeatures(trialFeature);
        }

        public ApplicationArguments(string applicationName, string applicationVersion, int trialLength, LicenseFeature trialRange,
            string applicationCode)
        {
            ApplicationName        = applicationName;
            ApplicationVersion     = applicationVersion;
            TrialLength            = trialLength;
            ApplicationCode        = applicationCode;
            SetTrialFeatures(trialRange);
        }

        public string ApplicationName { get; set; }
        public string ApplicationVersion { get; set; }

        public int TrialLength { get; set; }

        /// <summary>
        /// Get-only, so the value given to a constructor cannot change afterwards.
        /// </summary>
        public string ApplicationCode { get; }

        public int TrialFeature { get; set; }

        public LicenseFeature TrialRange { get; set; }

        public string Culture { get; set; }

        /// <summary>
        /// Uses the range's MinId as the single trial feature, so a range starting at 10 gives
        /// TrialFeature 10.
        /// </summary>
        private void SetTrialFeatures(LicenseFeature trialRange)
        {
            TrialRange   = trialRange;
            TrialFeature = trialRange.MinId;
        }

        /// <summary>
        /// Builds a LicenseFeature from the one id passed twice, so trialFeature 7 yields
        /// TrialFeature 7 and a TrialRange made from 7 and 7.
        /// </summary>
        private void SetTrialFeatures(int trialFeature)
        {
            TrialFeature = trialFeature;
            TrialRange = new LicenseFeature(trialFeature, trialFeature);
        }
    }
}
