/*
 * Declares license login operations: logging in a whole product, a set of features or extra
 * features, logging them out, and querying login status and context. Unlike ILogInManager, no
 * member takes a client id.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Managers
{
    public interface ISentinelLicenseManager
    {
        bool HasAnyLoggedInFeatures();

        /// <summary>
        /// Logs in a specific product.
        /// </summary>
        /// <param name="licenseId">The license id</param>
        /// <param name="licenseProductId">The productId from the license container</param>
        /// <param name="product">The product to be logged in.</param>
        LoginLicenseResult LoginProduct(string licenseId, int licenseProductId, LicenseProduct product, FeatureOccupationStrategy featureStrategy);

        /// <summary>
        /// Takes the same license id, container product id and occupation strategy as LoginProduct,
        /// but for an explicit feature list.
        /// </summary>
        LoginLicenseResult LoginFeatures(string licenseId, int licenseProductId, IEnumerable<LicenseFeature> features, FeatureOccupationStrategy featureStrategy);

        /// <summary>
        /// Takes only features, with no license id or product id.
        /// </summary>
        LoginLicenseResult LoginAdditionalFeatures(IEnumerable<LicenseFeature> features);

        bool LogoutAllFeatures(IEnumerable<LicenseFeature> features);

        bool LogoutAllProducts(IEnumerable<LicenseProduct> products);

        bool LogoutAll();

        /// <summary>
        /// This overload checks status by features, and the next one checks by products.
        /// </summary>
        LoginLicenseResult GetLoginStatus(IEnumerable<LicenseFeature> features);

        LoginLicenseResult GetLoginStatus(IEnumerable<LicenseProduct> products);

        bool AreAllFeaturesLoggedIn(IEnumerable<LicenseFeature> features);

        LoggedInResult IsProductLoggedIn(LicenseProduct licenseProduct);

        IEnumerable<SimpleLicenseProduct> GetProductsContainingFeatures(IEnumerable<LicenseFeature> features);

        IEnumerable<string> GetAllLoggedInContainers();

        (string containerId, int productId) GetLoginContext();
    }
}
