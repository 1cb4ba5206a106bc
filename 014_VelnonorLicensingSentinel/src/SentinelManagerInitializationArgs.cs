using Velnonor.Licensing.Models;
using System;

namespace Velnonor.Licensing.Sentinel
{
    public class SentinelManagerInitializationArgs
    {
        public string VendorCode { get; }
        public FeatureOccupationStrategy FeatureOccupationStrategy { get; }

        public SentinelManagerInitializationArgs(string vendorCode, FeatureOccupationStrategy featureOccupationStrategy)
        {
            // Rejects a null, empty or whitespace-only vendor code before anything else is set.
            if (string.IsNullOrWhiteSpace(vendorCode))
            {
                throw new ArgumentException("The argument can not be null or empty", nameof(vendorCode));
            }

            VendorCode = vendorCode;
            FeatureOccupationStrategy = featureOccupationStrategy;
        }
    }
}
