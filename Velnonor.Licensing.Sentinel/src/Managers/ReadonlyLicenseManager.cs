/*
 * Reads license data from the HASP runtime through an IHasp wrapper and runs license transfers on
 * top of it: applying V2C updates, detaching, returning and rehosting. Vendor codes are kept in a
 * dictionary keyed by vendor id, filled by AddVendorCode, and every query either loops over those
 * codes or looks one up by id. Until a code is added, queries return nothing. Queries build XML
 * scope and format strings, call GetInfo, deserialize the reply into XmlHaspInfo and map hosts,
 * keys, products and features into LicenseModel trees, then add data from the admin configuration
 * manager. Transfers get the recipient's location through GetHostId, call Transfer to produce an
 * update and apply it with Update.
 */
using Aladdin.HASP;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Builders;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Sentinel.Model;
using Velnonor.Licensing.I18n.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using SafeNet.Sentinel;

namespace Velnonor.Licensing.Sentinel.Managers
{
    public class ReadonlyLicenseManager : IReadonlyLicenseManager
    {
        /// <summary>
        /// Admin API source for per-feature login counts, detach configuration, product detach data
        /// and session data. Most calls to it are wrapped in try/catch, so a failure there degrades
        /// the model instead of failing the query.
        /// </summary>
        private readonly ISentinelConfigurationManager _configurationManager;
        /// <summary>
        /// Info format used by every license query. XmlHaspInfo deserializes the reply, so the
        /// element and attribute set built here must stay in step with that model.
        /// </summary>
        private readonly string _format;

        private readonly string _fingerprintFormat;
        private readonly string _fingerprintScope;
        private readonly string _c2vFormat;
        private readonly string _detachableFormat;

        /// <summary>
        /// Keys are vendor ids, matched against LicenseModel.VendorId and the key's Vendor.Id.
        /// Values are the vendor code strings passed to the driver.
        /// </summary>
        public Dictionary<string, string> VendorCodes { get; }
        private readonly IHasp _haspOperation;

        public ReadonlyLicenseManager(ISentinelConfigurationManager sentinelConfigurationManager, IHasp haspOperation)
        {
            _configurationManager = sentinelConfigurationManager;
            _haspOperation = haspOperation;
            VendorCodes = new Dictionary<string, string>();
            _format = new HaspFormatBuilder("haspformat").AddRoot("hasp_info")

                .AddElement("license_manager").AddAttribute("ip").AddAttribute("is_embedded_lm").AddAttribute("hostname")
                .AddAttribute("version").AddElement("hasp").AddAttribute("id").AddAttribute("type")
                .AddAttribute("configuration").AddAttribute("key_model").AddAttribute("rehost")
                .AddElement("product").AddAttribute("id").AddAttribute("name").AddAttribute("detachable")
                .AddElement("feature").AddAttribute("id").AddAttribute("name")
                .AddAttribute("locked").AddAttribute("expired").AddAttribute("disabled").AddAttribute("usable")
                .AddAttribute("license").AddAttribute("detachable").AddAttribute("vmenabled")
                .AddAttribute("concurrency").AddElement("session").AddAttribute("hostname").CloseElement()
                .CloseElement().CloseElement().AddElement("vendor").AddAttribute("id").Build();

            // Host fingerprint format, paired with a scope limited to the local license manager.
            // HeartBeat and GetFingerprint use it.
            _fingerprintFormat = new HaspFormatBuilder("haspformat").AddFormat("host_fingerprint").Build();
            _fingerprintScope = new HaspScopeBuilder().And().LicenseManager("localhost").Build();

            // "updateinfo" format used by both C2V methods to read a key's update information.
            _c2vFormat = new HaspFormatBuilder("haspformat").AddFormat("updateinfo").Build();
            _detachableFormat = new HaspFormatBuilder("haspformat").AddFormat("admin").AddElement("config")
                .AddElement("enabledetach").Build();
        }


        /// <summary>
        /// The first registration for an id wins, and later calls with the same id are ignored, so
        /// a stored code cannot be replaced through this method.
        /// </summary>
        public void AddVendorCode(string id, string vendorCode)
        {
            if (!VendorCodes.ContainsKey(id))
                VendorCodes[id] = vendorCode;
        }

        /// <summary>
        /// Runs one unscoped query per vendor code and concatenates the results. Licenses without
        /// products are then dropped; for example, two keys, one with an empty Products list, yield
        /// one model.
        /// </summary>
        public IEnumerable<LicenseModel> GetLicensesInfo()
        {
            var result = new List<LicenseModel>();
            foreach (var vendorCode in VendorCodes.Values)
            {
                result.AddRange(GetLicensesInfoForVendorCode(vendorCode));
            }
            result.RemoveAll(x => !x.Products.Any());
            return result;
        }

        /// <summary>
        /// Tries each vendor code with a query scoped to haspId and returns the first hit. If more
        /// than one code matches, dictionary enumeration order decides. Returns null when no code
        /// matches or none are registered.
        /// </summary>
        public LicenseModel GetLicensesInfo(string haspId)
        {
            foreach (var vendorCode in VendorCodes.Values)
            {
                var license = GetLicensesInfoForVendorCode(vendorCode, haspId);
                if (license != null) return license;
            }
            return null;
        }

        /// <summary>
        /// Maps the Update status: StatusOk gives UpdateApplied, UpdateAlreadyAdded gives
        /// NoUpdates, and any other status gives Error with the status name as the error text.
        /// </summary>
        public IUpdateLicenseResult ApplyV2C(string v2cContent)
        {
            var message = string.Empty;
            var driverStatus = _haspOperation.Update(v2cContent);
            switch (driverStatus.Status)
            {
                case HaspStatus.StatusOk:
                    return new HaspOperationResult(LicenseUpdateResultStatus.UpdateApplied, message, string.Empty,
                        driverStatus.Status);
                case HaspStatus.UpdateAlreadyAdded:
                    return new HaspOperationResult(LicenseUpdateResultStatus.NoUpdates, message, string.Empty,
                        driverStatus.Status);
                default:
                    return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty,
                        driverStatus.Status.ToString(), driverStatus.Status);
            }
        }

        /// <summary>
        /// Collects rehostable keys on remote hosts for every vendor code. The helper already skips
        /// models without products.
        /// </summary>
        public IEnumerable<LicenseModel> GetRehostableKeys()
        {
            var result = new List<LicenseModel>();
            foreach (var vendorCode in VendorCodes.Values)
            {
                result.AddRange(GetRehostableLicensesInfoForVendorCode(vendorCode));
            }
            return result;
        }

        /// <summary>
        ///     Returns all hasp info of the product to be transferd to the client over a licence scope
        /// </summary>
        /// <param name="containerId"></param>
        /// <param name="vendorCode"></param>
        /// <param name="hostName"></param>
        /// <returns></returns>
        public string GetTransferInfo(string containerId, string vendorCode, string hostName = "")
        {
            // The location data of the license manager on hostName (localhost when empty) is the
            // recipient passed to Transfer.
            var hostId = GetHostId(hostName, vendorCode);

            // Rehost request for one container. containerId is inserted into the XML as is,
            // without escaping.
            const string format = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><rehost><hasp id=\"{0}\" /></rehost>";
            var scope = new HaspScopeBuilder().And().HaspId(containerId).Build();
            var xmlString = string.Format(format, containerId);
            var statusResult = _haspOperation.Transfer(xmlString, scope, vendorCode, hostId);
            // Only the payload is returned and the Transfer status is discarded, so callers cannot
            // tell success from failure here.
            return statusResult.Result;
        }

        /// <summary>
        /// Probes availability with the first registered vendor code only. Login OK gives
        /// available. HaspNotFound falls back to the local fingerprint query and becomes OK only if
        /// that query succeeds and lists an "SL-AdminMode" fingerprint. Any other login status is
        /// reported as is.
        /// </summary>
        public SentinelStatus HeartBeat()
        {
            // nothing to do
            if (!VendorCodes.Any()) return new SentinelStatus(false, (int)HaspStatus.UnknownVcode, HaspStatusHelper.GetDescription(HaspStatus.UnknownVcode));

            // check license is available
            var loginResult = _haspOperation.Login(VendorCodes.First().Value);

            var result = loginResult;

            // logout from license
            if (loginResult == HaspStatus.StatusOk)
            {
                // The login is only a probe; logging out releases the session it opened.
                _haspOperation.Logout();
            }
            else if (loginResult == HaspStatus.HaspNotFound)
            {
                var infoResult = _haspOperation.GetInfo(_fingerprintScope, _fingerprintFormat, VendorCodes.First().Value);
                // From here the fingerprint query's status replaces HaspNotFound, so a failed
                // query reports its own error code.
                result = infoResult.Status; // return driver status
                if (infoResult.Status == HaspStatus.StatusOk)
                {
                    var info = XmlUtil.Deserialize<XmlHaspInfo>(infoResult.Result);
                    // If the query succeeds without that fingerprint type, the result reverts to
                    // HaspNotFound.
                    var nAdminMode =
                        info.Fingerprints.Any(x => x.Type.Equals("SL-AdminMode"));
                    if (!nAdminMode)
                        result = HaspStatus.HaspNotFound;
                }
            }

            return new SentinelStatus(result == HaspStatus.StatusOk, (int)result, HaspStatusHelper.GetDescription(result));
        }

        /// <summary>
        /// Returns empty for an unregistered key. The driver status is only logged, and Result is
        /// returned whatever the status.
        /// </summary>
        public string GetFingerprint(string vendorKey)
        {
            if (!VendorCodes.ContainsKey(vendorKey))
                return string.Empty;
            var info =_haspOperation.GetInfo(_fingerprintScope, _fingerprintFormat, VendorCodes[vendorKey]);
            Log.For(this).Debug("Get fingerprint - DriverStatus [{status}]", info.Status);
            return info.Result;
        }

        /// <summary>
        /// Resolves the container across all vendor codes to learn its key type and vendor id, then
        /// reads its update info. Returns empty when the container is unknown.
        /// </summary>
        public string GetC2V(string containerId)
        {
            var license = GetLicensesInfo(containerId);
            if (license == null) return string.Empty;
            return GetC2VContentForHaspId(license);
        }

        public string GetHostData(string vendorKey, string containerId, string type, bool includePortLock)
        {
            // vendorKey must be registered; the callee indexes VendorCodes directly and throws
            // KeyNotFoundException otherwise.
            var c2v = GetActivationC2VContentForContainerId(vendorKey, containerId, type);
            // The non-short-circuit | evaluates both sides. The C2V is returned when it is
            // non-empty or when includePortLock is set, even if it is empty. Only an empty C2V
            // with includePortLock false falls through to the fingerprint.
            if (!string.IsNullOrEmpty(c2v)|includePortLock)
            {
                return c2v;
            }
            return GetFingerprint(vendorKey);
        }

        public IUpdateLicenseResult DetachProduct(int productId, int durationDays, string containerId)
        {
            // Detach needs the container's host name and vendor id, so an unknown container fails
            // with the localized detach failure message.
            var licenseInfo = GetLicensesInfo(containerId);
            if (licenseInfo==null)
            {
                var message = Resources.Detach_Failure;
                return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, message,
                    HaspStatus.InvalidDetachAction);
            }
            
            var vendorKey = licenseInfo.VendorId;
            // Converts the vendor id of the key into the registered vendor code; an unregistered
            // id throws KeyNotFoundException.
            vendorKey = VendorCodes[vendorKey];
            // An empty host name resolves to localhost, so this machine is the recipient of the
            // detached license.
            var hostId = GetHostId(string.Empty, vendorKey);

            // Converts days to seconds: 14 days gives 1,209,600. Above 24855 days the product
            // exceeds int range and wraps in the default unchecked context.
            var durationSec = durationDays * 86400;
            
            var xmlString = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                            $"<detach><product id=\"{productId}\"> <duration>{durationSec}</duration></product></detach>";
            // Scope aims at the license manager that hosts the container, and at that container on
            // it.
            var scope = new HaspScopeBuilder().And().LicenseManager(licenseInfo.HostName).HaspId(containerId).Build();

            var statusResult = _haspOperation.Transfer(xmlString, scope, vendorKey, hostId);
            var status = statusResult.Status;
            
            if (status == HaspStatus.StatusOk)
            {
                // detach successful
                var message = string.Empty;
                // The payload of a successful Transfer is an update that must be applied locally
                // for the detach to take effect.
                var statusUpdateResult = _haspOperation.Update(statusResult.Result);
                var statusUpdate = statusUpdateResult.Status;
                switch (statusUpdate)
                {
                    case HaspStatus.StatusOk:
                        return new HaspOperationResult(LicenseUpdateResultStatus.UpdateApplied, message, string.Empty,
                            statusUpdate);
                    case HaspStatus.UpdateAlreadyAdded:
                        return new HaspOperationResult(LicenseUpdateResultStatus.NoUpdates, message, string.Empty,
                            statusUpdate);
                }
            }

            // RemoteCommErr gets a localized "blocked" message instead of the raw status name.
            if (status == HaspStatus.RemoteCommErr)
            {
                var errorMessage = Resources.Detach_Detach_Blocked;
                return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, errorMessage,
                    HaspStatus.RemoteCommErr);
            }
            
            var finalErrorMessage = status.ToString();
            return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, finalErrorMessage, status);
        }

        public IUpdateLicenseResult ReturnProduct(string containerId)
        {
            // The license lookup supplies both the vendor id and the parent host of the detached
            // product.
            var licenseInfo = GetLicensesInfo(containerId);
            if (licenseInfo == null)
            {
                var message = Resources.Detach_Return_Blocked;
                return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, message,
                    HaspStatus.InvalidRecipient);
            }
            var vendorKey = licenseInfo.VendorId;
            var product = licenseInfo.Products.FirstOrDefault();
            // Only the first product decides: a parent host of "offline" blocks the return with
            // the localized message.
            if (product != null && product.ParentHostName == "offline")
            {
                var message = Resources.Detach_Return_Blocked;
                return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, message,
                    HaspStatus.InvalidRecipient);
            }

            vendorKey = VendorCodes[vendorKey];
            var parentHostName = product.ParentHostName;
            // ParentHostName defaults to empty, and GetHostId then uses localhost.
            var hostId = GetHostId(parentHostName, vendorKey);

            // Cancel request for the container; containerId is interpolated without escaping.
            var xmlString = $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><cancel><hasp id=\"{containerId}\"/> </cancel>";
            var scope = new HaspScopeBuilder().And().HaspId(containerId).Build();
            string v2c = null;
            var statusResult = _haspOperation.Transfer(xmlString, scope, vendorKey, hostId);
            v2c = statusResult.Result;
            switch (statusResult.Status)
            {
                case HaspStatus.StatusOk:
                    // The result of ApplyV2C is discarded, so the reported status comes only from
                    // Transfer.
                    ApplyV2C(v2c);
                    return new HaspOperationResult(LicenseUpdateResultStatus.UpdateApplied, string.Empty,
                        string.Empty, statusResult.Status);
                case HaspStatus.UpdateAlreadyAdded:
                    return new HaspOperationResult(LicenseUpdateResultStatus.NoUpdates, string.Empty,
                        string.Empty, statusResult.Status);
                default:
                    return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty,
                        statusResult.Status.ToString(), statusResult.Status);
            }
        }

        public IUpdateLicenseResult TransferLicense(string vendorKey, string containerId)
        {
            // GetTransferInfo with no host name rehosts to localhost. Because it returns only the
            // payload, a failed transfer reaches ApplyV2C as is, and the Update status is what
            // gets reported.
            var info = GetTransferInfo(containerId, vendorKey);
            return ApplyV2C(info);
        }

        /// <summary>
        ///     Returns the c2v content for the hasp containerid
        /// </summary>
        /// <param name="vendorKey"></param>
        /// <param name="containerId"></param>
        /// <param name="keyType"></param>
        /// <returns></returns>
        public string GetActivationC2VContentForContainerId(string vendorKey, string containerId, string keyType)
        {
            // Builds a scope for keys of keyType on the local license manager. The {0} placeholder
            // is filled with a hasp id element only when containerId is given, so an empty
            // containerId selects every key of that type.
            var formatString =
                "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope><license_manager hostname =\"localhost\" ><hasp type=\"" +
                keyType + "\" >{0}</hasp></license_manager></haspscope>";
            var scopeString = string.Empty;
            if (!string.IsNullOrEmpty(containerId))
            {
                scopeString = $"<hasp id=\"{containerId}\"/>";
            }
            var xmlString = string.Format(formatString, scopeString);
            // Indexes VendorCodes directly, so an unregistered vendorKey throws
            // KeyNotFoundException.
            var result = _haspOperation.GetInfo(xmlString, _c2vFormat, VendorCodes[vendorKey]);
            Log.For(this).Debug("GetActivationC2VContent - FeatureScope [{scope}]", scopeString);
            Log.For(this).Debug("GetActivationC2VContent - DriverStatus [{status}]", result.Status);
            return result.Result;
        }

        /// <summary>
        /// The hostId parameter holds a host name. The return value is the license manager's
        /// location XML, including the host fingerprint, which Transfer takes as the recipient; the
        /// GetInfo status is ignored.
        /// </summary>
        private string GetHostId(string hostId, string vendorcode)
        {
            // use the local host if no host id given
            if (string.IsNullOrWhiteSpace(hostId))
            {
                hostId = "localhost";
            }

            // The scope names the license manager of that host.
            var scopeString = new HaspScopeBuilder().And().LicenseManager(hostId).Build();

            // Location format listing the license manager's id, time, hostname, version, host
            // fingerprint and embedded flag.
            var formatString = new HaspFormatBuilder("haspformat").AddRoot("location")
                .AddElement("license_manager").AddAttribute("id").AddAttribute("time")
                .AddSimpleElement("hostname").AddSimpleElement("version").AddSimpleElement("host_fingerprint")
                .AddSimpleElement("is_embedded_lm").Build();

            return _haspOperation.GetInfo(scopeString, formatString, vendorcode).Result;
        }

        /// <summary>
        /// Checks whether the host ip is not a loopback address
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        private bool HostIsRemote(XmlHost host)
        {
            try
            {
                return !IPAddress.IsLoopback(System.Net.IPAddress.Parse(host.IpAddress));
            }
            catch (Exception ex)
            {
                // Parse throws on a null or malformed value; the error is logged and the string
                // check below decides instead.
                Log.For(this).Here(ex).Error(ex, string.Empty);
            }

            return !string.Equals(host.IpAddress, "127.0.0.1", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Same scope layout as the activation C2V. Key type and id come from the license, and the
        /// vendor code is looked up by its VendorId, which must be registered.
        /// </summary>
        private string GetC2VContentForHaspId(LicenseModel license)
        {
            var formatString = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope><license_manager hostname =\"localhost\" ><hasp type=\"" +
                license.Type + "\" >{0}</hasp></license_manager></haspscope>";
            var scopeString = string.Empty;
            if (!string.IsNullOrEmpty(license.Id))
            {
                scopeString = $"<hasp id=\"{license.Id}\"/>";
            }
            var xmlString = string.Format(formatString, scopeString);
            var result = _haspOperation.GetInfo(xmlString, _c2vFormat, VendorCodes[license.VendorId]);
            return result.Result;
        }

        private IEnumerable<LicenseModel> GetRehostableLicensesInfoForVendorCode(string vendorCode)
        {
            // Unscoped query over all keys visible with this vendor code. A non-OK status yields
            // an empty list instead of an error.
            var result = _haspOperation.GetInfo(new HaspScopeBuilder().Build(), _format, vendorCode);
            if (result.Status != HaspStatus.StatusOk)
                return new List<LicenseModel>();

            var info = XmlUtil.Deserialize<XmlHaspInfo>(result.Result);
            var licenses = new List<LicenseModel>();
            foreach (var host in info.Hosts)
            {
                foreach (var key in host.HostKeys)
                {
                    // IsRehostable is tested first, so HostIsRemote runs only for rehostable keys.
                    if (key.IsRehostable && HostIsRemote(host))
                    {
                        var license = FromHaspInfo(key, host);
                        // The copy adds the host IP but does not carry over VendorId or IsLocked
                        // from the mapped license.
                        var remoteLicense = new LicenseModel()
                        {
                            Id = license.Id,
                            Type = license.Type,
                            HostName = host.HostName,
                            IpAddress = host.IpAddress,
                            IsRehostable = license.IsRehostable,
                            Products = license.Products,
                        };
                        // Keys without products are skipped here, which is why GetRehostableKeys
                        // needs no filter of its own.
                        if (remoteLicense.Products.Any())
                        {
                            licenses.Add(remoteLicense);
                        }
                    }
                }
            }
            return licenses;
        }

        private IEnumerable<LicenseModel> GetLicensesInfoForVendorCode(string vendorCode)
        {
            var result = _haspOperation.GetInfo(new HaspScopeBuilder().Build(), _format, vendorCode);
            if (result.Status != HaspStatus.StatusOk)
                return new List<LicenseModel>();

            var info = XmlUtil.Deserialize<XmlHaspInfo>(result.Result);
            var licenses = new List<LicenseModel>();
            foreach (var host in info.Hosts)
            {
                foreach (var key in host.HostKeys)
                {
                    // Each key on each host becomes one model, and each mapping makes further
                    // admin API calls.
                    var license = FromHaspInfo(key, host);
                    if (license != null) licenses.Add(license);
                }
            }
            return licenses;
        }

        private LicenseModel GetLicensesInfoForVendorCode(string vendorCode, string haspId)
        {
            // Scoping the query to one hasp id normally yields one key; the first mapped key found
            // is returned.
            var scope = new HaspScopeBuilder().And().HaspId(haspId);

            var result = _haspOperation.GetInfo(scope.Build(), _format, vendorCode);
            if (result.Status != HaspStatus.StatusOk)
                return null;

            var info = XmlUtil.Deserialize<XmlHaspInfo>(result.Result);
            foreach (var host in info.Hosts)
            {
                foreach (var key in host.HostKeys)
                {
                    var license = FromHaspInfo(key, host);
                    if (license != null) return license;
                }
            }
            return null;
        }

        /// <summary>
        /// Arguments are in (haspId, vendorCode) order. Returns the first key of the first host
        /// that has any keys; it is used to find a parent container's host.
        /// </summary>
        private LicenseModel GetLicenseInfo(string haspId, string vendorCode)
        {
            var scope = new HaspScopeBuilder().And().HaspId(haspId);

            var result = _haspOperation.GetInfo(scope.Build(), _format, vendorCode);
            if (result.Status != HaspStatus.StatusOk)
                return null;

            var info = XmlUtil.Deserialize<XmlHaspInfo>(result.Result);
            foreach (var host in info.Hosts)
            {
                foreach (var key in host.HostKeys)
                {
                    var license = FromHaspInfo(key, host);
                    return license;
                }
            }
            return null;
        }

        private LicenseModel FromHaspInfo(XmlHostKey model, XmlHost host)
        {
            // IsLocked reflects only the first product, as CheckForLockedFeatures decides.
            var license = new LicenseModel
            {
                Id = model.Id,
                Type = model.Type,
                HostName = host.HostName,
                IsRehostable = model.IsRehostable,
                VendorId = model.Vendor.Id,
                IsLocked = CheckForLockedFeatures(model)
            };
            // Admin feature data is fetched once per key and shared by all its products. On
            // failure or a non-OK status the list stays empty, and feature login counts keep the
            // driver's values.
            IEnumerable<XmlAdminFeature> features = Array.Empty<XmlAdminFeature>();
            try
            {
                var adminResult = _configurationManager.GetFeaturesInformation(model.Id);
                if (adminResult.Status == AdminStatus.StatusOk)
                {
                    features = adminResult.Data;
                }
            }
            catch (Exception ex)
            {
                Log.For(this).Here(ex).Error(ex, string.Empty);
            }
            
            license.Products = model.Product.Select(x => FromHaspInfo(x, model, features)).ToList();
            // Runs after products and features are mapped, because it overwrites their detach
            // flags.
            ManageDetachingInfo(license);
            return license;
        }

        private void ManageDetachingInfo(LicenseModel model)
        {
            if (model.Products == null) return;
            // local machine
            if (model.HostName.Equals(EnvironmentHelper.MachineName, StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var prod in model.Products)
                {
                    foreach (var feature in prod.Features)
                    {
                        feature.Detachable = false;
                        feature.DetachEnabled = true;
                    }
                }
                return;
            }
            // Off this machine both flags follow the admin config and default to false when the
            // config is not OK.
            var detachablebyConfig = false;
            try
            {
                var adminResult = _configurationManager.GetConfiguration();
                if (adminResult.Status == AdminStatus.StatusOk)
                {
                    detachablebyConfig = adminResult.Data.DetachEnabled;
                }
            }
            catch (HaspAdminApiException ex)
            {
                Log.For(this).Here(ex).Error(ex, string.Empty);
                // A LocalOnly error leaves the flags as the feature mapping set them. Exceptions
                // other than HaspAdminApiException propagate to the caller.
                if (ex.Status == AdminStatus.LocalOnly) return;
            }
            foreach (var prod in model.Products)
            {
                foreach (var feature in prod.Features)
                {
                    feature.DetachEnabled = detachablebyConfig;
                    feature.Detachable = detachablebyConfig;
                }
            }
        }

        /// <summary>
        /// Looks only at the first product: true if any of its features is locked; false when the
        /// key has no products.
        /// </summary>
        private bool CheckForLockedFeatures(XmlHostKey model)
        {
            foreach (var x in model.Product)
            {
                return x.Features.Any(f => f.Locked);
            }
            return false;
        }

        private LicenseProductModel FromHaspInfo(XmlProduct model, XmlHostKey keyModel, IEnumerable<XmlAdminFeature> features)
        {
            // Defaults stand whenever the admin data below is missing or fails. For example,
            // ParentId "0" and an empty ParentHostName mean no parent.
            var product = new LicenseProductModel
            {
                Id = model.Id,
                Name = model.Name,
                IsCommuter = false,
                MaxDetachDays = 0,
                ParentId = "0",
                ParentHostName = string.Empty
            };
            try
            {
                var result = _configurationManager.GetProductDetachInformation(model.Id, keyModel.Id);
                var sessionResult = _configurationManager.GetSessionInformation(model.Id, keyModel.Id);
                // Both admin calls must succeed and the detach data must hold exactly one entry;
                // otherwise the defaults are kept.
                if ((result != null) && (sessionResult != null) && (result.Status==AdminStatus.StatusOk) && (sessionResult.Status==AdminStatus.StatusOk) && result.Data.Count() == 1)
                {
                    var xmlAdminProduct = result.Data.First();
                    product.MaxDetachDays = xmlAdminProduct.DetachMaxDays;
                    product.ParentId = xmlAdminProduct.ParentId;
                    product.IsCommuter = xmlAdminProduct.IsCommuter;
                    product.SeatsFree = xmlAdminProduct.SeatsFree;
                    // Logged in means the session query returned any entries for this product on
                    // this key.
                    product.IsLoggedIn = sessionResult.Data.Any();
                    if (!string.IsNullOrWhiteSpace(xmlAdminProduct.ParentId) && xmlAdminProduct.ParentId != "0")
                    {
                        // Costs another driver query for the parent container. A parent not found
                        // leaves ParentHostName null. An unregistered vendor id throws inside the
                        // try and is logged, and the fields already set stay.
                        var license = GetLicenseInfo(xmlAdminProduct.ParentId, VendorCodes[keyModel.Vendor.Id]);
                        product.ParentHostName = license?.HostName;
                    }
                }
                    
                
            }
            catch (Exception e)
            {
                Log.For(this).Here(e).Error(e, string.Empty);
            }
            
            // Each feature is paired with the admin feature matching both product id and feature
            // id, or null when none matches.
            product.Features = model.Features.Select(x=>FromHaspInfo(x, features.FirstOrDefault(f => (f.ProductId == model.Id) && (f.FeatureId == x.Id))))
                .ToList();
            return product;
        }

        private LicenseFeatureModel FromHaspInfo(XmlFeature model, XmlAdminFeature feature)
        {
            // Starts from driver values. Detachable and DetachEnabled may later be overwritten by
            // ManageDetachingInfo.
            var licenseFeature = new LicenseFeatureModel
            {
                Id = model.Id,
                Name = model.Name,
                Accessibility = 0,
                LicenseType = 0,
                Detachable = model.IsDetachable,
                DetachEnabled = model.IsDetachable,
                Usable = model.Usable,
                LoginCount = model.LoginCount,
                LoginLimit = model.LoginLimit,
            };
            try
            {
                if (feature!=null)
                {
                    // Admin counts replace the driver's login count and limit when a matching
                    // admin feature exists.
                    licenseFeature.LoginLimit = feature.LoginLimit;
                    licenseFeature.LoginCount = feature.LoginCount;
                }
                if (model.VmEnabled)
                    licenseFeature.Accessibility |= LicenseFeatureAccessibility.VirtualMachine;
                // Contains is a substring test, so an export value such as "local,network" sets
                // Network. A Seats value that does not parse leaves Concurrency unset. A null
                // Export throws, which the catch logs, and the remaining steps are then skipped.
                if (model.Export.Contains("network"))
                {
                    licenseFeature.Accessibility |= LicenseFeatureAccessibility.Network;
                    int concurrency;
                    if (Int32.TryParse(model.Seats, out concurrency))
                        licenseFeature.Concurrency = concurrency;
                }
                if (model.Export.Contains("display"))
                    licenseFeature.Accessibility |= LicenseFeatureAccessibility.RemoteDesktop;
                long expiresOn;
                // ExpirationTime is Unix seconds converted to local time. For a started trial, the
                // computation below overwrites it.
                if (Int64.TryParse(model.ExpirationTime, out expiresOn))
                    licenseFeature.ExpirationDate = DateTimeOffset.FromUnixTimeSeconds(expiresOn).LocalDateTime;
                // Unknown license type strings leave LicenseType at 0.
                switch (model.LicenseType)
                {
                    case "perpetual":
                        licenseFeature.LicenseType = LicenseModelType.Perpetual;
                        break;
                    case "executions":
                        licenseFeature.LicenseType = LicenseModelType.Execution;
                        break;
                    case "expiration":
                        licenseFeature.LicenseType = LicenseModelType.ExpirationDate;
                        break;
                    case "trial":
                        licenseFeature.LicenseType = LicenseModelType.TimePeriod;
                        break;
                }

                // trial license
                long totalTime;
                // Trial: before start, only the duration is known, so TotalTime 86400 gives a
                // one-day TrialDuration. After start, expiry is TimeStart plus TotalTime; for
                // example, a start of 1,000,000 gives Unix second 1,086,400.
                if (licenseFeature.LicenseType == LicenseModelType.TimePeriod && Int64.TryParse(model.TotalTime, out totalTime))
                {
                    if (model.TimeStart == null || model.TimeStart == "uninitialized")
                    {
                        // not started yet
                        licenseFeature.TrialDuration = TimeSpan.FromSeconds(totalTime);
                    }
                    else
                    {
                        // get expiration date 
                        long timeStart;
                        if (Int64.TryParse(model.TimeStart, out timeStart))
                            licenseFeature.ExpirationDate = DateTimeOffset.FromUnixTimeSeconds(timeStart + totalTime).LocalDateTime;
                    }
                }
            }
            catch (Exception e)
            {
               Log.For(this).Here(e).Error(e, string.Empty);
            }
            return licenseFeature;
        }
    }
}
