/*
 * Compares two license products by value. They must have the same Id, Name and SeatsFree, and
 * matching features, paired up after each list is sorted by Id and checked pair by pair with
 * LicenseFeatureModelComparer.
 */
using System.Linq;
using Velnonor.Licensing.Core.Model;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class LicenseProductModelComparer
    {
        public static bool Equals(LicenseProductModel x, LicenseProductModel y)
        {
            // An empty feature list never matches a non-empty one. For ids {2,1} against {1,2},
            // sorting pairs 1 with 1 and 2 with 2, so input order does not matter.
            bool success = x.Features.Any() == y.Features.Any();
            if (x.Features.Any() && y.Features.Any())
            {
                if (x.Features.Count() != y.Features.Count())
                {
                    return false;
                }
                var xfeatures = x.Features.OrderBy(p => p.Id);
                var yfeatures = y.Features.OrderBy(p => p.Id);
                for (int i = 0; i < xfeatures.Count(); i++)
                {
                    success &= LicenseFeatureModelComparer.Equals(xfeatures.ElementAt(i), yfeatures.ElementAt(i));
                }
            }
            return (success && x.Id == y.Id && x.Name == y.Name && x.SeatsFree == y.SeatsFree);
        }
    }
}
