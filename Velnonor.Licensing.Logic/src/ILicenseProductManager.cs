/*
 * Contract for keeping a list of license products and logging in to and out of them. Callers
 * replace the list with UpdateProductList and read it back with GetProducts or GetProductList.
 * They log in to the first of a given set or to all of them, and they log out one product, a given
 * set, or everything currently logged in. Trial feature details and the feature list are also
 * exposed here.
 */
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Sentinel.Infrastructure;
using Velnonor.Licensing.I18n;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
namespace Velnonor.Licensing.Logic
{
    public interface ILicenseProductManager
    {
        LicenseFeature TrialFeature { get; }
        int TrialLength { get; }
        void UpdateProductList(IEnumerable<LicenseProduct> products);
        IEnumerable<LicenseProduct> GetProducts();
        IEnumerable<LicenseProduct> GetLockedProducts();
        IEnumerable<ProductModel> GetProductList();
        IEnumerable<LoginLicenseResult> GetLoggedInProducts();
        LoginLicenseResult LoginFirstProduct(IEnumerable<LicenseProduct> products);
        IEnumerable<LoginLicenseResult> LoginAllProducts(IEnumerable<LicenseProduct> products);
        bool LogoutProduct(LicenseProduct product);
        bool LogoutAllProducts(IEnumerable<LicenseProduct> products);
        bool LogoutAllLoggedInProducts();
        /// <summary>
        /// If the caller leaves excludeTrial out, it defaults to false.
        /// </summary>
        IEnumerable<LicenseFeature> GetFeatures(bool excludeTrial = false);
    }
}
