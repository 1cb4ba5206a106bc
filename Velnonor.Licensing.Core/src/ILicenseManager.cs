/*
 * Declares the licensing operations callers depend on: logging in and out of products and
 * features, checking and starting trials, reading host, key and fingerprint data, applying license
 * updates, moving keys, and managing server addresses. Login and validation calls report through
 * LoginResult, while license updates and key transfers report through IUpdateLicenseResult. Host
 * and feature queries return strings, HostInfo lists or TemporaryFeatureInfo values.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Core.Model;

namespace Velnonor.Licensing.Core
{
    public interface ILicenseManager
    {
        string GetLocalServerGuid();

        LoginResult Login(IEnumerable<LicenseProduct> products);

        LoginResult LoginFeature(LicenseFeature feature);

        LoginResult LoginFeatures(IEnumerable<LicenseFeature> features);

        LoginResult ValidateFeatures(IEnumerable<LicenseFeature> features);

        bool IsFeatureLoggedIn(LicenseFeature feature);

        bool LogoutFeature(int featureId);

        bool Logout(LicenseProduct product);

        bool LogoutAll();

        bool ApplyTrial();

        /// <summary>
        /// FindFeatures and GetHostData are overloaded, so a query can select by products, by
        /// feature ids, by a single feature id, or by a haspId and type.
        /// </summary>
        string FindFeatures(IEnumerable<LicenseProduct> products);
        
        string FindFeatures(IEnumerable<int> features, bool onlyLocal);

        List<HostInfo> GetTrialInfo();

        TemporaryFeatureInfo GetTrialDetails(int trialFeatureId, int trialLength);

        List<HostInfo> GetFeatureInfo(int featureId);

        Dictionary<string, TemporaryFeatureInfo> GetProductsAvailableToStartTrial(LicenseFeature feature);

        string GetLockedHostData(bool includePortLock);

        string GetHostData(IEnumerable<int> features, bool includePortLock);

        string GetHostData(string haspId, string type, bool includePortLock);
        
        string GetHostData(int featureId, bool includePortLock);

        IEnumerable<string> GetAllHostData();
        
        IEnumerable<string> GetAllHaspIds();

        string GetLicenseContext();

        string GetFingerprint();

        bool StartTrial();

        string GetTrialProductName();

        /// <summary>
        /// The caller passes license update content as a string, and reads the Success, Message and
        /// UpdateAcknowledge properties of the returned result.
        /// </summary>
        IUpdateLicenseResult UpdateLicense(string licenseUpdateContent);

        bool StartTrialProductByFeature(int featureId);

        bool StartTrialProduct(string trialProductName);

        bool IsTrialProductStarted(string trialProductName);

        List<LicenseProduct> GetProductsFromTrialInfo(LicenseFeature feature);

        List<LicenseProduct> GetProductsContainingFeatures(List<LicenseFeature> features);

        /// <summary>
        /// Each entry pairs a logged-in product with a HostInfo in one tuple.
        /// </summary>
        IEnumerable<System.Tuple<LicenseProduct, HostInfo>> GetLoggedInProducts();

        List<RehostableKey> GetRehostableKeys();

        List<RehostableKey> GetRehostableKeys(string filter);

        IUpdateLicenseResult TransferHaspKey(string haspId);

        List<string> GetServerAddresses();

        /// <summary>
        /// clearFirst is optional and counts as false when omitted.
        /// </summary>
        bool AddServerAddresses(List<string> items, bool clearFirst = false);
    }
}
