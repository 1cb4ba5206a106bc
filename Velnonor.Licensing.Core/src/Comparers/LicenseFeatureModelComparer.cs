/*
 * Feature equality by value: true only when the twelve listed properties all match using ==. Both
 * arguments are dereferenced, so neither may be null.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Comparers
{
    public class LicenseFeatureModelComparer
    {
        public static bool Equals(LicenseFeatureModel x, LicenseFeatureModel y)
        {
            return x.Id == y.Id
                && x.Name == y.Name
                && x.ExpirationDate == y.ExpirationDate
                && x.Accessibility == y.Accessibility
                && x.LicenseType == y.LicenseType
                && x.Concurrency == y.Concurrency
                && x.Usable == y.Usable
                && x.TrialDuration == y.TrialDuration
                && x.Detachable == y.Detachable
                && x.DetachEnabled == y.DetachEnabled
                && x.LoginCount == y.LoginCount
                && x.LoginLimit == y.LoginLimit;
        }
    }
}
