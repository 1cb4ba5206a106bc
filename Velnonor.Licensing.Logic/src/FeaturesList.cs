/*
 * Splits a comma-separated string into positive feature ids, with entries starting with "!" going
 * to the excluded list and all others to the included list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Logic
{
    internal class FeaturesList
    {
        public IEnumerable<int> IncludedFeaturesIds { get; private set; }

        public IEnumerable<int> ExcludedFeaturesIds { get; private set; }

        public FeaturesList(string featureIds)
        {
            var parts = featureIds.Split(',');

            // Both queries are deferred, so they run again on each enumeration; entries that fail
            // to parse or are below 1 are dropped, so "3,!5,x,0" gives included {3} and excluded
            // {5}.
            IncludedFeaturesIds = parts.Where(y => !y.StartsWith("!"))
                                       .Select(x => int.TryParse(x, out var id) ? id : -1)
                                       .Where(id => id > 0);

            ExcludedFeaturesIds = parts.Where(y => y.StartsWith("!"))
                                       .Select(x => int.TryParse(x.Trim('!'), out var id) ? id : -1)
                                       .Where(id => id > 0);
        }
    }
}
