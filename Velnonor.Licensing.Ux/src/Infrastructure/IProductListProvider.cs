/*
 * Contract that builds the product items to show from the licensed products, the trial flag, and
 * the products logged in locally or through the manager.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public interface IProductListProvider
    {
        List<ProductItem> GetProductList(List<LicenseProduct> products, bool productsAreFromTrial, List<LoginLicenseResult> loggedInProducts,
            string featureInfo, IEnumerable<Tuple<LicenseProduct, HostInfo>> managerLoggedInProducts);
    }
}
