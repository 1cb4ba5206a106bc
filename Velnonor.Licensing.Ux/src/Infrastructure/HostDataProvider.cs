/*
 * Collects the distinct feature ids of every configured product and asks the license manager for
 * host data restricted to those features. GetHostData is the only entry point.
 */
using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    internal class HostDataProvider : IHostDataProvider
    {
        private readonly ILicenseManager _licenseManager;
        private readonly IEnumerable<LicenseProduct> _products;

        public HostDataProvider(ILicenseManager licenseManager, IEnumerable<LicenseProduct> products)
        {
            _licenseManager = licenseManager;
            _products       = products;
        }

        public string GetHostData()
        {
            var featuresForC2V = GetFeaturesForC2V();

            // Passes the deduplicated id list and the flag true straight to the license manager
            // and returns its string unchanged.
            return _licenseManager.GetHostData(featuresForC2V, true);
        }

        private List<int> GetFeaturesForC2V()
        {
            var featuresForC2V = new List<int>();

            // Flattens each product's feature list into ids, so two products sharing feature 5
            // contribute 5 only once; no products yields an empty list.
            featuresForC2V.AddRange(_products.SelectMany(x => x.Features.Select(y => y.Id)).Distinct().ToList());

            return featuresForC2V.Distinct().ToList();
        }
    }
}
