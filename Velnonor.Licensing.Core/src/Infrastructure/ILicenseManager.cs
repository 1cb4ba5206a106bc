/*
 * Declares the contract for a licence manager. It covers logging products and features in and out,
 * trials, host, HASP and fingerprint data, server addresses, licence updates and key transfers.
 * Callers can read IsInitialized and InitializationError to learn whether setup succeeded and, if
 * not, which admin status it ended with. Login calls return a LoginResult, and server address
 * calls wrap their payload in AdminApiResponse.
 */
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;

using System;
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public interface ILicenseManager
    {
        bool IsInitialized { get; }
        AdminApiStatus InitializationError { get; }

        string GetLocalServerGuid();


        /// <summary>
        /// Products, single features and feature lists each have their own login entry point, and
        /// all of them return LoginResult.
        /// </summary>
        LoginResult Login(IEnumerable<LicenseProduct> products);
        LoginResult LoginFeature(LicenseFeature feature);
        LoginResult LoginFeatures(IEnumerable<LicenseFeature> features);
        LoginResult ValidateFeatures(IEnumerable<LicenseFeature> features);
        bool IsFeatureLoggedIn(LicenseFeature feature);
        /// <summary>
        /// The caller passes in the list of logged-in product results to check against.
        /// </summary>
        LoggedInResult IsProductLoggedIn(LicenseProduct product, List<LoginLicenseResult> loggedInProducts);
        /// <summary>
        /// Takes a bare feature id, unlike LogoutFeatures, which takes LicenseFeature objects.
        /// </summary>
        bool LogoutFeature(int featureId);
        bool LogoutFeatures(IEnumerable<LicenseFeature> features);
        bool Logout(LicenseProduct product);
        bool LogoutAll();
        bool ApplyTrial();
        string FindFeatures(IEnumerable<LicenseProduct> products);
        /// <summary>
        /// This overload selects features by integer id, and its onlyLocal flag limits the search.
        /// </summary>
        string FindFeatures(IEnumerable<int> features, bool onlyLocal);
        List<HostInfo> GetTrialInfo();
        TemporaryFeatureInfo GetTrialDetails(int trialFeatureId, int trialLength);
        List<HostInfo> GetFeatureInfo(int featureId);
        Dictionary<string, TemporaryFeatureInfo> GetProductsAvailableToStartTrial(LicenseFeature feature);
        string GetLockedHostData(bool includePortLock);
        /// <summary>
        /// Host data can be selected by a feature list, by HASP id and type, or by one feature id;
        /// each overload takes includePortLock.
        /// </summary>
        string GetHostData(IEnumerable<int> features, bool includePortLock);
        string GetHostData(string haspId, string type, bool includePortLock);
        string GetHostData(int featureId, bool includePortLock);
        IEnumerable<string> GetAllHostData();
        IEnumerable<string> GetAllHaspIds();
        string GetLicenseContext();
        string GetFingerprint();
        bool StartTrial();
        string GetTrialProductName();
        bool StartTrialProductByFeature(int featureId);
        bool StartTrialProduct(string trialProductName);
        bool IsTrialProductStarted(string trialProductName);
        List<LicenseProduct> GetProductsFromTrialInfo(LicenseFeature feature);
        List<LicenseProduct> GetProductsContainingFeatures(List<LicenseFeature> features);
        IEnumerable<Tuple<LicenseProduct, HostInfo>> GetLoggedInProducts();
        List<RehostableKey> GetRehostableKeys();
        List<RehostableKey> GetRehostableKeys(string filter);
        AdminApiResponse<List<string>> GetServerAddresses();
        /// <summary>
        /// clearFirst defaults to false when it is omitted.
        /// </summary>
        AdminApiResponse<bool> AddServerAddresses(List<string> items, bool clearFirst = false);
        IEnumerable<string> GetAllLoggedInContainers();

        /// <summary>
        /// Applies a licence update (V2C) to the local licence manager.
        /// </summary>
        IUpdateLicenseResult UpdateLicense(string licenseUpdateContent);

        /// <summary>
        /// Moves the licences of a rehostable key to this machine.
        /// </summary>
        IUpdateLicenseResult TransferHaspKey(string haspId);
    }
}
