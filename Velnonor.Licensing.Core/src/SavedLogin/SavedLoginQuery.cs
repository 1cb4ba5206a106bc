/*
 * Groups a product list, a feature list and a selected product under LoginAnyProductQuery,
 * LoginAllFeaturesQuery and SelectedProduct.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Core.SavedLogin
{
    public class SavedLoginQuery
    {
        public IEnumerable<LicenseProduct> LoginAnyProductQuery { get; set; }

        public IEnumerable<LicenseFeature> LoginAllFeaturesQuery { get; set; }
        public LicenseProduct SelectedProduct { get; set; }
    }
}
