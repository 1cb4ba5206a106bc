/*
 * Declares how license products are found in a license context and mapped to the XML products and
 * scopes of HASP info.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    public interface IProductDiscoverer
    {
        List<LicenseProduct> GetProductsFromContext(LicenseFeature feature, string licenseContext, bool isLocked);
        /// <summary>
        /// haspInfo is passed by ref, so an implementation may replace the caller's object, not
        /// only change it.
        /// </summary>
        Dictionary<int, XmlProduct> GetMappedProducts(IEnumerable<LicenseProduct> products, string licenseContext, int trialId, ref XmlHaspInfo haspInfo);
        List<ProductScopeResult> GetProductScopes(IEnumerable<LicenseFeature> features, List<XmlHaspInfo> infoList);
        List<XmlHaspInfo> GetHaspInfosInOrder(IEnumerable<LicenseFeature> features, XmlHaspInfo haspInfo);
        List<ProductScopeResult> GetProductScopes(XmlHaspInfo haspInfo);
        ProductScopeResult GetProductScope(XmlHaspInfo haspInfo);
    }
}
