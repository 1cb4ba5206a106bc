/*
 * Declares the per-client licensing operations: checking logins, logging features and products in
 * and out, and forgetting stored login preferences. Clients are disposable.
 */
using System.Collections.Generic;

using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Server.Factories;
using Velnonor.Licensing.Server.Models;
using Velnonor.Licensing.Service.Library.Common;

namespace Velnonor.Licensing.Server.Clients;

///<exclude/>
internal interface ILicensingServerClient : IDisposable
{
    /// <summary>
    /// Checks and logouts return plain values. The two logins return a
    /// LicensingManagerRequestResult, which can also carry a failure.
    /// </summary>
    bool AreAllFeaturesLoggedIn(IEnumerable<LicenseFeature> licenseFeatures);
    LoggedInResult IsProductLoggedIn(LicenseProduct licenseProduct);
    LicensingManagerRequestResult<FeatureLoginResult> LoginAllFeatures(IEnumerable<LicenseFeature> licenseFeatures);
    LicensingManagerRequestResult<LoginLicenseResult> LoginAnyProduct(IEnumerable<LicenseProduct> licenseProducts);
    bool LogoutAllFeatures(IEnumerable<LicenseFeature> features);
    bool LogoutAllProducts(IEnumerable<LicenseProduct> products);
    bool LogoutAll();
    bool ForgetLoginAllFeaturesPreference(IEnumerable<LicenseFeature> licenseFeatures);
    bool ForgetLoginAnyProductPreference(IEnumerable<LicenseProduct> licenseProducts);
}
