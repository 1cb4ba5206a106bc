/*
 * Describes the calling application by name, version and code. The trial constructors add a trial
 * length and a range of feature ids for the trial. A constructor keeps TrialFeature and TrialRange
 * in step: a single id becomes a range from that id to itself, and a range gives its MinId as the
 * single id. Both stay settable, and setting one later leaves the other unchanged.
 */
namespace Velnonor.Licensing.Models
{
    public class ApplicationArguments
    {
        /// <summary>
        /// Identity only, for clients of the licensing service: no trial length or trial features.
        /// </summary>
        public ApplicationArguments(string applicationName, string applicationVersion, string applicationCode)
        {
            ApplicationName = applicationName;
            ApplicationVersion = applicationVersion;
            ApplicationCode = applicationCode;
        }

        /// <summary>
        /// For example, trialFeature 7 gives TrialFeature 7 and TrialRange 7..7.
        /// </summary>
        public ApplicationArguments(string applicationName, string applicationVersion, int trialLength, int trialFeature, string applicationCode)
        {
            ApplicationName = applicationName;
            ApplicationVersion = applicationVersion;
            TrialLength = trialLength;
            ApplicationCode = applicationCode;
            SetTrialFeatures(trialFeature);
        }

        public ApplicationArguments(string applicationName, string applicationVersion, int trialLength, LicenseFeature trialRange, string applicationCode)
        {
            ApplicationName = applicationName;
            ApplicationVersion = applicationVersion;
            TrialLength = trialLength;
            ApplicationCode = applicationCode;
            SetTrialFeatures(trialRange);
        }

        public string ApplicationName { get; set; }

        public string ApplicationVersion { get; set; }

        public int TrialLength { get; set; }

        /// <summary>
        /// Set only by a constructor.
        /// </summary>
        public string ApplicationCode { get; }

        public int TrialFeature { get; set; }

        public LicenseFeature TrialRange { get; set; }

        private void SetTrialFeatures(LicenseFeature trialRange)
        {
            TrialRange = trialRange;
            // trialRange is dereferenced, so it must not be null. A range of 10..20 gives
            // TrialFeature 10.
            TrialFeature = trialRange.MinId;
        }

        private void SetTrialFeatures(int trialFeature)
        {
            TrialFeature = trialFeature;
            TrialRange = new LicenseFeature(trialFeature, trialFeature);
        }
    }
}
