using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.SavedLogin;
using Velnonor.Licensing.Persistence.Repositories;

namespace Velnonor.Licensing.Server.Managers;

using Models = Velnonor.Licensing.Models;

/// <summary>
/// Helper class to save the last login.
/// </summary>
internal static class SavedLoginManager
{
    /// <summary>
    /// Returns the saved login selection if there is any.
    /// </summary>
    /// <param name="repo">The saved login repository.</param>
    /// <param name="licenseProducts">The list of all products for trial login.</param>
    /// <returns>The saved login if it exists or null</returns>
    public static (SimpleLicenseProduct? Product, Models.LicenseProduct? LicenseProduct) GetSavedLogin(
        ISavedLoginRepository repo,
        IEnumerable<Models.LicenseProduct> licenseProducts)
    {
        // The lookup is by the whole products query; no match returns two nulls.
        var savedLoginSelection = repo.GetByQuery(licenseProducts);
        if (savedLoginSelection is null)
        {
            return (null, null);
        }

        // The product comes from the saved query, not from the products passed in.
        return (new SimpleLicenseProduct(savedLoginSelection.SelectedHaspId, savedLoginSelection.SelectedProductId),
            savedLoginSelection.LoginQuery.SelectedProduct);
    }

    /// <summary>
    /// Returns the saved login selection if there is any.
    /// </summary>
    /// <param name="repo">The saved login repository.</param>
    /// <param name="licenseFeatures">The list of features for trial login.</param>
    /// <returns>The saved login if it exists or null</returns>
    public static SimpleLicenseProduct? GetSavedLogin(ISavedLoginRepository repo,
        IEnumerable<Models.LicenseFeature> licenseFeatures)
    {
        // The lookup is by the features query; no match returns null.
        var savedLoginSelection = repo.GetByQuery(licenseFeatures);
        if (savedLoginSelection is null)
        {
            return null;
        }

        return new SimpleLicenseProduct(savedLoginSelection.SelectedHaspId, savedLoginSelection.SelectedProductId);
    }


    /// <summary>
    /// Save the login with <paramref name="licenseProducts"/> query for the selected product.
    /// </summary>
    /// <param name="repo">The saved login repository.</param>
    /// <param name="licenseManager">The current instance of the license manager.</param>
    /// <param name="licenseProducts">The products query.</param>
    /// <param name="selectedProduct">Selected license.</param>
    /// <param name="product">The current selected license product.</param>
    public static void SaveLoginFor(ISavedLoginRepository repo,
        IReadonlyLicenseManager licenseManager,
        IEnumerable<Models.LicenseProduct> licenseProducts,
        SimpleLicenseProduct selectedProduct,
        Models.LicenseProduct? product)
    {
        (var saved, var savedProduct) = GetSavedLogin(repo, licenseProducts);
        //if there is any saved query, we do not overwrite it yet
        if (saved is not null || savedProduct is not null)
        {
            // An existing saved selection is kept; a new choice is stored only once the old one
            // has been removed.
            return;
        }
        var licenseInfo = licenseManager.GetLicensesInfo(selectedProduct.LicenseId);
       
        // The name comes from the license info when the product id is found there, otherwise from
        // the passed product, which is dereferenced here and so must not be null.
        var productName = licenseInfo.Products.FirstOrDefault(p => p.Id == selectedProduct.LicenseProductId)?.Name ?? product.Name;

        repo.Save(new SavedLoginSelection()
        {
            SelectedHaspId = selectedProduct.LicenseId,
            SelectedProductId = selectedProduct.LicenseProductId,
            LoginQuery = new SavedLoginQuery()
            {
                LoginAnyProductQuery = licenseProducts,
                SelectedProduct = new Models.LicenseProduct(product.Id, productName, product.IsLocked, product.Features)
            }
        });
    }

    /// <summary>
    /// Save the login with <paramref name="licenseFeatures"/> query for the selected product.
    /// </summary>
    /// <param name="repo">The saved login repository.</param>
    /// <param name="licenseManager">The current instance of the license manager.</param>
    /// <param name="licenseFeatures">The features query.</param>
    /// <param name="selectedProduct">Selected license.</param>
    public static void SaveLoginFor(ISavedLoginRepository repo,
        IReadonlyLicenseManager licenseManager,
        IEnumerable<Models.LicenseFeature> licenseFeatures,
        SimpleLicenseProduct selectedProduct)
    {
        var saved = GetSavedLogin(repo, licenseFeatures);
        //if there is any saved query, we do not overwrite it yet
        if (saved is not null)
        {
            return;
        }
        // The result is dereferenced at once, so the license id must resolve to license info.
        var licenseInfo = licenseManager.GetLicensesInfo(selectedProduct.LicenseId);
        // If the product is not found the name stays null and is saved that way.
        var productName = licenseInfo.Products.FirstOrDefault(p => p.Id == selectedProduct.LicenseProductId)?.Name;

        repo.Save(new SavedLoginSelection()
        {
            SelectedHaspId = selectedProduct.LicenseId,
            SelectedProductId = selectedProduct.LicenseProductId,
            LoginQuery = new SavedLoginQuery()
            {
                LoginAllFeaturesQuery = licenseFeatures,
                SelectedProduct = new Models.LicenseProduct(selectedProduct.LicenseProductId, productName, false, licenseFeatures.ToList())
            }
        });
    }

    /// <summary>
    /// Removes the saved login for the specified query
    /// </summary>
    /// <param name="repo">The saved login repository.</param>
    /// <param name="licenseProducts">The products query.</param>
    /// <returns>true if query was removed, or false if not</returns>
    public static bool RemoveSavedLoginFor(ISavedLoginRepository repo,
        IEnumerable<Models.LicenseProduct> licenseProducts)
    {
        // Removal matches the products query as given; false means nothing was stored for it.
        return repo.RemoveByQuery(licenseProducts);
    }

    /// <summary>
    /// Removes the saved login for the specified query
    /// </summary>
    /// <param name="repo">The saved login repository.</param>
    /// <param name="licenseFeatures">The list of features for trial login.</param>
    /// <returns>true if query was removed, or false if not</returns>
    public static bool RemoveSavedLoginFor(ISavedLoginRepository repo,
        IEnumerable<Models.LicenseFeature> licenseFeatures)
    {
        return repo.RemoveByQuery(licenseFeatures);
    }
}
