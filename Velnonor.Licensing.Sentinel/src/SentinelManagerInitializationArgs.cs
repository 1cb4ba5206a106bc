/*
 * Carries the settings a Sentinel manager starts with: vendor code, feature occupation strategy,
 * optional trial range and trial content. Both constructors reject a vendor code that is null,
 * empty or whitespace.
 */
using Velnonor.Licensing.Models;
using System;

namespace Velnonor.Licensing.Sentinel
{
    public class SentinelManagerInitializationArgs
    {
        public string VendorCode { get; }
        public FeatureOccupationStrategy FeatureOccupationStrategy { get; }
        public LicenseFeature TrialRange { get; }

        /// <summary>
        /// The update (V2C) content that ApplyTrial applies; none unless the caller sets it.
        /// </summary>
        public string TrialContent { get; set; }

        /// <summary>
        /// Chains to the two-argument constructor first, so the vendor code check runs before
        /// TrialRange is set.
        /// </summary>
        public SentinelManagerInitializationArgs(string vendorCode, LicenseFeature trialRange, FeatureOccupationStrategy featureOccupationStrategy)
            : this(vendorCode, featureOccupationStrategy)
        {
            TrialRange = trialRange;
        }

        /// <summary>
        /// Used directly, this constructor leaves TrialRange at its default.
        /// </summary>
        public SentinelManagerInitializationArgs(string vendorCode, FeatureOccupationStrategy featureOccupationStrategy)
        {
            if (string.IsNullOrWhiteSpace(vendorCode))
            {
                throw new ArgumentException("The argument can not be null or empty", nameof(vendorCode));
            }

            VendorCode = vendorCode;
            FeatureOccupationStrategy = featureOccupationStrategy;
        }
    }
}
