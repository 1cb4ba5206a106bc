/*
 * Compares two feature models field by field: id, name, expiry, accessibility, type, concurrency,
 * both detach flags, usability and trial duration.
 */
using Velnonor.Licensing.Core.Model;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class LicenseFeatureModelComparer
    {
        public static bool Equals(LicenseFeatureModel x, LicenseFeatureModel y)
        {
            // Both arguments are dereferenced without a null check, so neither may be null.
            return x.Id == y.Id
                   && x.Name == y.Name
                   && x.ExpirationDate == y.ExpirationDate
                   && x.Accessibility == y.Accessibility
                   && x.LicenseType == y.LicenseType
                   && x.Concurrency == y.Concurrency
                   && x.Detachable == y.Detachable
                   && x.DetachEnabled == y.DetachEnabled
                   && x.Usable == y.Usable
                   && x.TrialDuration == y.TrialDuration;
        }
    }
}
