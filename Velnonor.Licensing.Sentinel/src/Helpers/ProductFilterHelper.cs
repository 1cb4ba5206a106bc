/*
 * Tests whether an XML product carries at least one of a list of license features, either by exact
 * id or by each feature's id range.
 */
using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Helpers
{
    internal class ProductFilterHelper
    {
        private readonly List<LicenseFeature> _features;

        public ProductFilterHelper(List<LicenseFeature> features)
        {
            _features = features;
        }

        public bool ProductContainsOneFeature(XmlProduct product)
        {
            foreach (var feature in _features)
            {
                // Returns on the first listed feature whose Id equals any product feature's id; an
                // empty list gives false.
                if (product.Features.Any(x=>x.Id == feature.Id))
                {
                    return true;
                }
            }

            return false;
        }

        public bool ProductContainsOneFeatureInRange(XmlProduct product)
        {
            foreach (var feature in _features)
            {
                // Only MinId and MaxId are checked here, both inclusive; Id is ignored.
                if (product.Features.Any(x => x.Id >= feature.MinId && x.Id <= feature.MaxId))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
