/*
 * Compares two products by value. The feature lists must both be empty, or have equal counts and
 * match pairwise after sorting by Id, using LicenseFeatureModelComparer. Id, Name, SeatsFree and
 * IsLoggedIn must also match. A count mismatch returns false before any feature is compared.
 */
using Velnonor.Licensing.Core.Infrastructure;
using System;
using System.Linq;

namespace Velnonor.Licensing.Core.Comparers
{
    public class LicenseProductModelComparer
    {
        public static bool Equals(LicenseProductModel x, LicenseProductModel y)
        {   
            var sameFeatureList = x.Features.Any() == y.Features.Any();
            
            // both have features             
            if (x.Features.Any() && y.Features.Any())
            {
                if (x.Features.Count() != y.Features.Count())
                {
                    return false;
                }

                // order each list

                var orderedXFeatures = x.Features.OrderBy(p => p.Id);
                var orderedYFeatures = y.Features.OrderBy(p => p.Id);

                for (var i = 0; i < orderedXFeatures.Count(); i++)
                {
                    sameFeatureList = sameFeatureList && LicenseFeatureModelComparer.Equals(orderedXFeatures.ElementAt(i), orderedYFeatures.ElementAt(i));
                }
            }

            return sameFeatureList 
                && x.Id == y.Id 
                && x.Name == y.Name 
                && x.SeatsFree == y.SeatsFree
                && x.IsLoggedIn == y.IsLoggedIn;
        }
    }
}
