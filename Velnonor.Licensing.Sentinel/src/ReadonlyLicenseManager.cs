/*
 * Reads license containers, products and features from a HASP license manager through
 * IHaspOperation, turns the returned XML into LicenseModel trees, and runs detach, return,
 * transfer and update operations. The vendor-code table filled by AddVendorCode is the shared
 * state: list queries loop over every registered code, and the other calls look one up by vendor
 * id, so codes must be registered before any query. A typical query builds a scope string (which
 * managers or containers to ask) and a format string (which elements and attributes to return),
 * calls GetInfo, deserializes the reply into XmlHaspInfo, and maps hosts, keys, products and
 * features through the FromHaspInfo overloads. Remote-access and server-address settings are
 * handed to the configuration manager, and GetCurrentScope reads those same settings to decide
 * which managers the list queries reach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Aladdin.HASP;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.I18n;
using Velnonor.Licensing.Sentinel.Diagnostics;
using Velnonor.Licensing.Sentinel.Infrastructure;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel
{
    /// <summary>
    /// Results are not cached: each public query sends fresh requests to the license manager and
    /// rebuilds the models from the reply.
    /// </summary>
    public class ReadonlyLicenseManager : IReadonlyLicenseManager
    {
        /// <summary>
        /// Expiration and trial start times arrive as seconds counted from this UTC moment. For
        /// example, 3600 maps to one hour after it.
        /// </summary>
        private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private readonly ISentinelConfigurationManager _configurationManager;
        private readonly string _format;
        private readonly string _fingerprintFormat;
        private readonly string _fingerprintScope;
        private readonly string _c2vFormat;
        private string _detachableFormat;
        private readonly IHaspOperation _haspOperation;

        /// <summary>
        /// Maps a vendor id to its vendor code. Most lookups use the indexer, which throws
        /// KeyNotFoundException for an id that was never added; GetFingerprint checks first and
        /// returns an empty string instead.
        /// </summary>
        public Dictionary<string, string> VendorCodes
        {
            get;
        }

        public ReadonlyLicenseManager(ISentinelConfigurationManager sentinelConfigurationManager, IHaspOperation haspOperation)
        {
            _configurationManager = sentinelConfigurationManager;
            _haspOperation = haspOperation;
            VendorCodes = new Dictionary<string, string>();
            // The full inventory format: for each license manager, its keys, each key's products
            // and features, and the vendor id, with the attributes the mapping methods read. A new
            // field read during mapping needs its attribute listed here too.
            _format = new HaspFormatBuilder("haspformat")
                .AddRoot("hasp_info")
                .AddElement("license_manager",
                    (HaspFormatElementBuilder lm) => lm
                        .AddAttribute("ip")
                        .AddAttribute("is_embedded_lm")
                        .AddAttribute("hostname")
                        .AddAttribute("version")
                        .AddElement("hasp", (HaspFormatElementBuilder h) => h
                            .AddAttribute("id")
                            .AddAttribute("type")
                            .AddAttribute("configuration")
                            .AddAttribute("key_model")
                            .AddAttribute("rehost")
                            .AddElement("product", (HaspFormatElementBuilder p) => p
                                .AddAttribute("id")
                                .AddAttribute("name")
                                .AddAttribute("detachable")
                                .AddElement("feature", (HaspFormatElementBuilder f) => f
                                    .AddAttribute("id")
                                    .AddAttribute("name")
                                    .AddAttribute("locked")
                                    .AddAttribute("expired")
                                    .AddAttribute("disabled")
                                    .AddAttribute("usable")
                                    .AddAttribute("license")
                                    .AddAttribute("detachable")
                                    .AddAttribute("concurrency")
                                    .AddAttribute("vmenabled")))
                            .AddElement("vendor", (HaspFormatElementBuilder v) => v.AddAttribute("id"))))
                .Build();
            // Asks only for the host fingerprint. It is always paired with the localhost scope
            // built next, so fingerprints describe the local machine.
            _fingerprintFormat = new HaspFormatBuilder("haspformat")
                .AddFormat("host_fingerprint")
                .Build();
            _fingerprintScope = new HaspScopeBuilder()
                .AddLicenseManager("localhost")
                .Build();
            // The updateinfo format yields the C2V text returned by GetC2V and
            // GetActivationC2VContentForContainerId.
            _c2vFormat = new HaspFormatBuilder("haspformat")
                .AddFormat("updateinfo")
                .Build();
            _detachableFormat = new HaspFormatBuilder("haspformat")
                .AddFormat("admin")
                .AddElement("config", lm => lm.AddElement("enabledetach", null))
                .Build();
        }

        /// <summary>
        /// The first registration wins: a second call with the same id keeps the earlier code
        /// instead of replacing it.
        /// </summary>
        public void AddVendorCode(string id, string vendorCode)
        {
            if (!VendorCodes.ContainsKey(id))
                VendorCodes[id] = vendorCode;
        }

        /// <summary>
        /// Queries each registered vendor code in turn against the current scope and concatenates
        /// the results. With no codes registered, the list is empty.
        /// </summary>
        public IEnumerable<LicenseModel> GetLicensesInfo()
        {
            var result = new List<LicenseModel>();
            foreach (var vendorCode in VendorCodes.Values)
                result.AddRange(GetLicensesInfoForVendorCode(vendorCode));

            // Because of this filter, GetC2V, DetachProduct and ReturnProduct cannot find a
            // container that reports no products.
            result.RemoveAll(x => !x.Products.Any());

            return result;
        }

        /// <summary>
        /// Filters the full inventory instead of querying one key. It therefore costs one GetInfo
        /// per vendor code plus the admin lookups made for remote hosts, and it returns null when
        /// the id is absent.
        /// </summary>
        public LicenseModel GetLicensesInfo(string haspId)
        {
            return GetLicensesInfo().FirstOrDefault(l => l.Id == haspId);
        }

        /// <summary>
        /// The outcome is mapped from the update status: OK gives UpdateApplied, ALREADY_ADDED
        /// gives NoUpdates, and any other status gives Error with the status name as the message.
        /// The C2V field of every result is empty.
        /// </summary>
        public IUpdateLicenseResult ApplyV2C(string v2cContent)
        {
            string c2v = string.Empty;
            var result = _haspOperation.Update(v2cContent);

            switch (result.Status)
            {
                case HaspStatus.HASP_STATUS_OK:
                    return new HaspOperationResult(LicenseUpdateResultStatus.UpdateApplied, c2v, String.Empty,result.Status);
                case HaspStatus.HASP_UPDATE_ALREADY_ADDED:
                    return new HaspOperationResult(LicenseUpdateResultStatus.NoUpdates, c2v, string.Empty, result.Status);
                default:
                    return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, result.Status.ToString(), result.Status);
            }
        }

        /// <summary>
        /// Uses the same vendor loop as GetLicensesInfo but keeps only rehostable keys on
        /// non-loopback managers. No empty-product filter is needed here because the per-vendor
        /// method already skips those keys.
        /// </summary>
        public IEnumerable<LicenseModel> GetRehostableKeys()
        {
            var result = new List<LicenseModel>();
            foreach (var vendorCode in VendorCodes.Values)
                result.AddRange(GetRehostableLicensesInfoForVendorCode(vendorCode));

            return result;
        }

        /// <summary>
        /// Sends a rehost request for one container to Transfer, with the recipient location from
        /// GetHostId. The transfer status is not checked here, so the caller gets Result as it came
        /// back.
        /// </summary>
        public string GetTransferInfo(string containerId, string vendorCode, string hostName = "")
        {
            // An empty hostName becomes localhost inside GetHostId, so by default the local
            // machine is the recipient.
            var hostId = GetHostId(hostName, vendorCode);
            var tranferInfoPattern = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><rehost><hasp id=\"{0}\" /></rehost>";
            var scope = new HaspScopeBuilder().AddHaspId(containerId).Build();
            // For example, containerId "123" produces <rehost><hasp id="123" /></rehost> after the
            // XML declaration.
            var transferInfo = string.Format(tranferInfoPattern, containerId);
            var transferResult = _haspOperation.Transfer(transferInfo, scope, vendorCode, hostId);

            return transferResult.Result;
        }

        public string FindFeatures(IEnumerable<int> features, string vendorCode, bool onlyLocal)
        {
            var builder = new StringBuilder();
            if (onlyLocal)
            {
                builder.AppendFormat("<license_manager ip =\"127.0.0.1\">");
            }

            foreach (var feature in features)
            {
                builder.AppendFormat($"<feature id=\"{feature}\" />");
            }

            if (onlyLocal)
            {
                builder.AppendFormat("</license_manager>");
            }

            var featureScope = $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>{builder}</haspscope>";

            #region FIND XML

            // Lists the same key, product and feature attributes as _format, but drops the
            // manager's is_embedded_lm and version attributes and the vendor element.
            var findFormat =
                @"<?xml version = ""1.0"" encoding=""UTF-8"" ?><haspformat root = ""hasp_info""><license_manager><attribute name = ""ip""/><attribute name = ""hostname""/><hasp><attribute name = ""id""/><attribute name = ""type""/><attribute name = ""configuration""/><attribute name = ""key_model""/><attribute name = ""rehost""/><product><attribute name = ""id""/><attribute name = ""name""/><attribute name = ""detachable""/><feature><attribute name = ""id""/><attribute name = ""name""/><attribute name = ""locked""/><attribute name = ""expired""/><attribute name = ""disabled""/><attribute name = ""usable""/><attribute name = ""license""/><attribute name = ""detachable""/><attribute name = ""vmenabled""/><attribute name = ""concurrency""/></feature></product></hasp></license_manager></haspformat>";

            #endregion

            // Only the status is traced. The caller receives Result whatever the status was.
            var result = _haspOperation.GetInfo(featureScope, findFormat, vendorCode);
            TraceUtil.TraceIt($"Find Features - Status [{result.Status}]");
            return result.Result;
        }

        /// <summary>
        /// Probes the license manager with the first vendor code the dictionary yields. If no codes
        /// are registered, the status is UNKNOWN_VCODE. Any login failure other than
        /// CONTAINER_NOT_FOUND is reported as it is. The message comes from the resource named
        /// HASPSTATUS_ followed by the numeric status.
        /// </summary>
        public SentinelStatus HeartBeat()
        {
            if (!VendorCodes.Any())
            {
                return new SentinelStatus(false, (int) HaspStatus.HASP_UNKNOWN_VCODE,
                    Properties.Resources.ResourceManager.GetString(
                        $"HASPSTATUS_{(int) HaspStatus.HASP_UNKNOWN_VCODE}"));
            }

            var loginStatus = _haspOperation.Login(VendorCodes.First().Value);
            var status = loginStatus;
            if (loginStatus == HaspStatus.HASP_STATUS_OK)
            {
                // The login is only a probe, so a successful session is closed right away.
                _haspOperation.Logout();
            }
            else if (loginStatus == HaspStatus.HASP_CONTAINER_NOT_FOUND)
            {
                // When no container is found, a fingerprint query decides the outcome. If that
                // query fails, its own status is reported. If it succeeds, OK is reported only
                // when the fingerprints include an entry of type SL-AdminMode; otherwise the
                // status goes back to CONTAINER_NOT_FOUND.
                var fingerprint =
                    _haspOperation.GetInfo(_fingerprintScope, _fingerprintFormat, VendorCodes.First().Value);

                status = fingerprint.Status;
                if (fingerprint.Status == HaspStatus.HASP_STATUS_OK)
                {
                    var model = XmlUtil.Deserialize<XmlHaspInfo>(fingerprint.Result);
                    if (!model.Fingerprints.Any(x => x.Type.Equals("SL-AdminMode")))
                    {
                        status = HaspStatus.HASP_CONTAINER_NOT_FOUND;
                    }
                }
            }

            // Availability is true only for an OK status. The numeric code and the resource
            // message both come from the same final status.
            return new SentinelStatus(status ==HaspStatus.HASP_STATUS_OK, (int) status,
                Properties.Resources.ResourceManager.GetString($"HASPSTATUS_{(int) status}"));
        }

        /// <summary>
        /// Returns an empty string for an unregistered vendor key instead of throwing. Otherwise it
        /// returns the local fingerprint XML; the status is only traced, so a failed query still
        /// returns whatever Result holds.
        /// </summary>
        public string GetFingerprint(string vendorKey)
        {
            if (!VendorCodes.ContainsKey((vendorKey)))
            {
                return string.Empty;
            }

            var result = _haspOperation.GetInfo(_fingerprintScope, _fingerprintFormat, VendorCodes[vendorKey]);
            TraceUtil.TraceIt(string.Format("Get fingerprint - Status [{0}]", result.Status));
            return result.Result;
        }

        /// <summary>
        /// Finds the container in the full inventory and builds a C2V for the first match. A key
        /// that has no products or lies outside the current scope yields an empty string.
        /// containerId must not be null, because Equals is called on it.
        /// </summary>
        public string GetC2V(string containerId)
        {
            var result = string.Empty;
            var containers = GetLicensesInfo().ToList();
            containers.RemoveAll(x => !containerId.Equals(x.Id));
            foreach (var container in containers)
            {
                result = GetC2VContentForHaspId(container);
                break;
            }

            return result;
        }

        /// <summary>
        /// Sends the same request as the overload taking a vendor code, but resolves the code from
        /// a vendor key. An unregistered key throws KeyNotFoundException.
        /// </summary>
        public string FindFeatures(string vendorKey, IEnumerable<int> features, bool onlyLocal)
        {
            var builder = new StringBuilder();
            if (onlyLocal)
            {
                builder.AppendFormat("<license_manager ip =\"127.0.0.1\">");
            }

            foreach (var feature in features)
            {
                builder.AppendFormat($"<feature id=\"{feature}\" />");
            }

            if (onlyLocal)
            {
                builder.AppendFormat("</license_manager>");
            }

            var featureScope = $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>{builder}</haspscope>";

            #region FIND XML

            var findFormat =
                @"<?xml version = ""1.0"" encoding=""UTF-8"" ?><haspformat root = ""hasp_info""><license_manager><attribute name = ""ip""/><attribute name = ""hostname""/><hasp><attribute name = ""id""/><attribute name = ""type""/><attribute name = ""configuration""/><attribute name = ""key_model""/><attribute name = ""rehost""/><product><attribute name = ""id""/><attribute name = ""name""/><attribute name = ""detachable""/><feature><attribute name = ""id""/><attribute name = ""name""/><attribute name = ""locked""/><attribute name = ""expired""/><attribute name = ""disabled""/><attribute name = ""usable""/><attribute name = ""license""/><attribute name = ""detachable""/><attribute name = ""vmenabled""/><attribute name = ""concurrency""/></feature></product></hasp></license_manager></haspformat>";

            #endregion

            var result = _haspOperation.GetInfo(featureScope, findFormat, VendorCodes[vendorKey]);
            TraceUtil.TraceIt(string.Format($"Find Features - Status [{result.Status}]"));
            return result.Result;
        }

        /// <summary>
        /// Prefers the container's activation C2V and falls back to the local fingerprint only when
        /// the C2V is empty and includePortLock is false.
        /// </summary>
        public string GetHostData(string vendorKey, string containerId, string type, bool includePortLock)
        {
            var c2v = GetActivationC2VContentForContainerId(vendorKey, containerId, type);

            // The non-short-circuit | evaluates both sides, and c2v is returned when either side
            // holds. For example, an empty C2V with includePortLock true returns the empty string.
            if (!String.IsNullOrEmpty(c2v) | includePortLock)
                return c2v;

            return GetFingerprint(vendorKey);
        }

        /// <summary>
        /// Detaches a product from a container for a number of days onto the local machine, then
        /// applies the V2C that the transfer returns. The container must appear in the full
        /// inventory: its VendorId selects the vendor code and its HostName selects the manager
        /// holding it. An unknown container gets an Error with the localized Detach_Failure text.
        /// </summary>
        public IUpdateLicenseResult DetachProduct(int productId, int durationDays, string containerId)
        {
            var license = GetLicensesInfo().FirstOrDefault(l => l.Id == containerId);
            if (license == null)
            {
                string failureMessage = I18n.Properties.Resources.Detach_Failure;
                return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, failureMessage,HaspStatus.HASP_INV_DETACH_ACTION);
            }

            var vendorKey = license.VendorId;
            var vendorCode = VendorCodes[vendorKey];
            // An empty host name resolves to localhost, so the local machine receives the detached
            // product.
            var hostId = GetHostId(string.Empty, vendorCode);
            // The descriptor takes seconds, so 14 days becomes 14 × 86400 = 1209600.
            var duration = durationDays * 86400;
            var detachDescriptor = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>"
                                   + $"<detach><product id=\"{productId}\"> <duration>{duration}</duration></product></detach>";

            // The scope addresses this container on the manager that reported it, so a key on a
            // remote host is reached on its own host.
            var scope = new HaspScopeBuilder().AddLicenseManager(license.HostName)
                .AddHaspId(containerId).Build();
                var result = _haspOperation.Transfer(detachDescriptor, scope, vendorCode, hostId);

                if (result.Status == HaspStatus.HASP_STATUS_OK)
                {
                    string c2v = string.Empty;
                    // After a successful detach the V2C it returned is applied. An update status
                    // other than OK or ALREADY_ADDED falls through to the failure result built from
                    // the transfer status.
                    var updateResult = _haspOperation.Update(result.Result);
                    switch (updateResult.Status)
                    {
                        case HaspStatus.HASP_STATUS_OK:
                            return new HaspOperationResult(LicenseUpdateResultStatus.UpdateApplied, c2v, string.Empty,
                                updateResult.Status);
                        case HaspStatus.HASP_UPDATE_ALREADY_ADDED:
                            return new HaspOperationResult(LicenseUpdateResultStatus.NoUpdates, c2v, string.Empty,
                                updateResult.Status);
                    }
                }

                // A communication error from the transfer is reported with the
                // Detach_Detach_Blocked message. Other transfer failures carry the status name as
                // the message.
                if (result.Status == HaspStatus.HASP_REMOTE_COMM_ERR)
                {
                    string failureMessage = I18n.Properties.Resources.Detach_Detach_Blocked;
                    return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, failureMessage, HaspStatus.HASP_REMOTE_COMM_ERR);
                }
                return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, result.Status.ToString(), result.Status);
        }

        /// <summary>
        /// Returns a detached product: it sends a cancel request for the container, naming the
        /// first product's parent host as recipient, and applies the V2C that comes back. A
        /// container absent from the inventory, or one whose first product's ParentHostName is
        /// "offline", gets an Error with Detach_Return_Blocked and INV_RECIPIENT.
        /// </summary>
        public IUpdateLicenseResult ReturnProduct(string containerId)
        {
            var license = GetLicensesInfo().FirstOrDefault(l => l.Id == containerId);
            if (license == null)
            {
                string failureMessage = I18n.Properties.Resources.Detach_Return_Blocked;
                return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, failureMessage, HaspStatus.HASP_INV_RECIPIENT);
            }
            var vendorKey = license.VendorId;

            var remoteProduct = license.Products.FirstOrDefault();
            if (remoteProduct != null && remoteProduct.ParentHostName == "offline")
            {
                string failureMessage = I18n.Properties.Resources.Detach_Return_Blocked;
                return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, failureMessage, HaspStatus.HASP_INV_RECIPIENT);
            }
                
            // This indexer throws KeyNotFoundException when the container's vendor id has no
            // registered code.
            var vendorCode = VendorCodes[vendorKey];
            var parentHostName = remoteProduct?.ParentHostName;
            // ParentHostName is empty or null when no parent was resolved, and GetHostId then
            // falls back to localhost.
            var hostId = GetHostId(parentHostName, vendorCode);
            string transferInfoPattern =
                "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                "<cancel><hasp id=\"" + containerId + "\"/> </cancel>";
            var scope = new HaspScopeBuilder().AddHaspId(containerId).Build();
            string c2v = null;
            var result = _haspOperation.Transfer(transferInfoPattern, scope, vendorCode, hostId);
            c2v = result.Result;
            switch (result.Status)
            {
                case HaspStatus.HASP_STATUS_OK:
                    // Only the transfer status shapes the returned result; the result of ApplyV2C
                    // is not inspected.
                    ApplyV2C(c2v);
                    return new HaspOperationResult(LicenseUpdateResultStatus.UpdateApplied, string.Empty, string.Empty,
                        result.Status);
                case HaspStatus.HASP_UPDATE_ALREADY_ADDED:
                    return new HaspOperationResult(LicenseUpdateResultStatus.NoUpdates, string.Empty, string.Empty,
                        result.Status);
                default:
                    return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, result.Status.ToString(),
                        result.Status);
            }
        }

        /// <summary>
        /// Chains GetTransferInfo and ApplyV2C, so the returned result describes the update step. A
        /// failed transfer shows up as an update outcome for whatever text came back.
        /// </summary>
        public IUpdateLicenseResult TransferLicense(string vendorKey, string containerId)
        {
            var v2c = GetTransferInfo(containerId, vendorKey);

            return ApplyV2C(v2c);
        }

        /// <summary>
        /// Builds a localhost scope for keys of the given type, narrowed to one container when
        /// containerId is set, and returns the updateinfo (C2V) text. For example, keyType "T" and
        /// id "42" produce &lt;hasp type="T" &gt;&lt;hasp id="42"/&gt;&lt;/hasp&gt; inside the
        /// localhost manager element. An empty id leaves that hasp element empty.
        /// </summary>
        public string GetActivationC2VContentForContainerId(string vendorKey, string containerId, string keyType)
        {
            string activationScopeFormat =
                @"<?xml version=""1.0"" encoding=""UTF-8"" ?>" +
                @"<haspscope><license_manager hostname =""localhost"" >" +
                $@"<hasp type=""{keyType}"" >{{0}}</hasp>" +
                "</license_manager></haspscope>";

            string scope = string.Empty;

            if (!String.IsNullOrEmpty(containerId))
            {
                scope = string.Format(@"<hasp id=""{0}""/>", containerId);
            }

            string activationScope = string.Format(activationScopeFormat, scope);
            // An unregistered vendorKey throws KeyNotFoundException here, before any request is
            // sent.
            var result = _haspOperation.GetInfo(activationScope, _c2vFormat, VendorCodes[vendorKey]);
            TraceUtil.TraceIt(@"GetActivationC2VContent - FeatureScope [" + scope + @"]");
            TraceUtil.TraceIt(string.Format("GetActivationC2VContent - Status [{0}]", result.Status));
            return result.Result;
        }

        /// <summary>
        /// hostId holds a host name; empty or whitespace means localhost. The method returns that
        /// manager's location XML (id, time, hostname, version, host fingerprint and embedded
        /// flag), which callers pass to Transfer as the recipient.
        /// </summary>
        private string GetHostId(string hostId, string vendorcode)
        {
            if (string.IsNullOrWhiteSpace(hostId))
                hostId = "localhost";

            // The scope names the license manager of that host.
            var scope = new HaspScopeBuilder().AddLicenseManager(hostId).Build();
            var format = new HaspFormatBuilder("haspformat")
                .AddRoot("location")
                .AddElement("license_manager", (x) =>
                    x.AddAttribute("id")
                        .AddAttribute("time")
                        .AddSimpleElement("hostname")
                        .AddSimpleElement("version")
                        .AddSimpleElement("host_fingerprint")
                        .AddSimpleElement("is_embedded_lm")
                ).Build();
            // The status is not checked, so a failed lookup passes Result on as it is.
            var result = _haspOperation.GetInfo(scope, format, vendorcode);
            return result.Result;
        }

        private bool HostIsRemote(XmlHost host)
        {
            try
            {
                var ipAddress = System.Net.IPAddress.Parse(host.IpAddress);
                var loopback = System.Net.IPAddress.IsLoopback(ipAddress);
                return !loopback;
            }
            catch
            {
                // Ignore.
            }
            return !string.Equals(host.IpAddress, "127.0.0.1", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Builds the same scope as GetActivationC2VContentForContainerId from the license's Type
        /// and Id. A license whose VendorId has no registered code throws KeyNotFoundException.
        /// </summary>
        private string GetC2VContentForHaspId(LicenseModel license)
        {
            var activationScopeFormat =
                @"<?xml version=""1.0"" encoding=""UTF-8"" ?>" +
                @"<haspscope><license_manager hostname =""localhost"" >" +
                $@"<hasp type=""{license.Type}"" >{{0}}</hasp>" +
                "</license_manager></haspscope>";

            string scope = string.Empty;

            if (!String.IsNullOrEmpty(license.Id))
            {
                scope = string.Format(@"<hasp id=""{0}""/>", license.Id);
            }

            string activationScope = string.Format(activationScopeFormat, scope);
            return _haspOperation.GetInfo(activationScope, _c2vFormat, VendorCodes[license.VendorId]).Result;
        }

        /// <summary>
        /// Queries the current scope with the inventory format and keeps rehostable keys reported
        /// by non-loopback managers. A failed query gives an empty list rather than an error.
        /// </summary>
        private IEnumerable<LicenseModel> GetRehostableLicensesInfoForVendorCode(string vendorCode)
        {
            var result = string.Empty;
            var scope = GetCurrentScope();
            var response = _haspOperation.GetInfo(scope, _format, vendorCode);

            if (response.Status != HaspStatus.HASP_STATUS_OK)
            {
                return new List<LicenseModel>();
            }

            result = response.Result;
            var hasp = XmlUtil.Deserialize<XmlHaspInfo>(result);
            var licenses = new List<LicenseModel>();

            foreach (var host in hasp.Hosts)
            {
                foreach (var key in host.HostKeys)
                {
                    if (key.IsRehostable && this.HostIsRemote(host))
                    {
                        var license = FromHaspInfo(key, host);
                        // The copy adds the host's IP address but does not carry VendorId or
                        // IsLocked over from the mapped license.
                        var remoteLicense = new LicenseModel()
                        {
                            Id = license.Id,
                            Type = license.Type,
                            HostName = host.HostName,
                            IpAddress = host.IpAddress,
                            IsRehostable = license.IsRehostable,
                            Products = license.Products
                        };

                        // Keys without products are left out, matching the filter in
                        // GetLicensesInfo.
                        if (remoteLicense.Products.Any())
                            licenses.Add(remoteLicense);
                    }
                }
            }

            return licenses;
        }

        /// <summary>
        /// These settings methods pass straight through to the configuration manager. Because
        /// GetCurrentScope reads the same settings, changing them changes which managers later
        /// queries reach.
        /// </summary>
        public bool EnableRemoteAccess(bool enable)
        {
            return _configurationManager.EnableRemoteAccess(enable);
        }

        public bool IsRemoteAccessEnabled()
        {
            return _configurationManager.IsRemoteAccessEnabled();
        }

        public bool IsBroadcastSearchEnabled()
        {
            return _configurationManager.IsBroadcastSearchEnabled();
        }

        public string IsAccessFromRemoteClientEnabled()
        {
            return _configurationManager.IsAccessFromRemoteClientEnabled();
        }

        public bool EnableAccessFromRemoteClient(string access)
        {
            return _configurationManager.EnableAccessFromRemoteClient(access);
        }

        public bool AddAccessRestrictions(string host, bool allow)
        {
            return _configurationManager.AddAccessRestrictions(host, allow);
        }

        public IEnumerable<string> GetAccessRestrictions()
        {
            return _configurationManager.GetAccessRestrictions();
        }

        public IEnumerable<string> GetServerAddresses()
        {
            return _configurationManager.GetServerAddresses();
        }

        /// <summary>
        /// Adds a new 'host' location to the serverAddresses configuration list.
        /// </summary>
        /// <param name="server">The IP address, the hostname or a Broadcast address with a specified subnet.</param>
        public bool AddServerAddress(string server)
        {
            return _configurationManager.AddServerAddress(server);
        }

        /// <summary>
        /// Removes a host from the serverAddresses configuration list.
        /// </summary>
        /// <param name="hosts">The IP address, the hostname or a Broadcast address with a specified subnet.</param>
        public bool RemoveServerAddress(IEnumerable<string> hosts)
        {
            return _configurationManager.RemoveServerAddress(hosts);
        }

        /// <summary>
        /// Removes a host from the accessRestriction list.
        /// </summary>
        /// <param name="restrictions">The IP address, the hostname or a Broadcast address with a specified subnet.</param>
        public bool RemoveAccessRestrictionAddress(IEnumerable<string> restrictions)
        {
            return _configurationManager.RemoveAccessRestrictionAddress(restrictions);
        }

        private string GetCurrentScope()
        {
            var builder = new HaspScopeBuilder();
            builder.AddLicenseManager("127.0.0.1");
            builder.AddLicenseManager("localhost");
            if (IsRemoteAccessEnabled())
            {
                if (IsBroadcastSearchEnabled())
                {
                    // With broadcast search on, a fresh builder replaces the local entries instead
                    // of adding to them, so the scope names no manager at all.
                    builder = new HaspScopeBuilder();
                }
                else
                {
                    var hostAliases = GetServerAddresses();
                    foreach (var alias in hostAliases)
                    {
                        builder.AddLicenseManager(alias);
                    }
                }
            }

            return builder.Build();
        }

        /// <summary>
        /// Maps every key on every host, including keys with no products; the callers filter those.
        /// A non-OK status yields an empty list, so an unreachable manager looks the same as one
        /// with no keys.
        /// </summary>
        private IEnumerable<LicenseModel> GetLicensesInfoForVendorCode(string vendorCode)
        {
            var scope = GetCurrentScope();
            var info = _haspOperation.GetInfo(scope, _format, vendorCode);

            if (info.Status != HaspStatus.HASP_STATUS_OK)
            {
                return new List<LicenseModel>();
            }

            var hasp = XmlUtil.Deserialize<XmlHaspInfo>(info.Result);
            var licenses = new List<LicenseModel>();
            
            foreach (var host in hasp.Hosts)
            {
                foreach (var key in host.HostKeys)
                {
                    var license = FromHaspInfo(key, host);
                    licenses.Add(license);
                }
            }

            return licenses;
        }

        /// <summary>
        /// Looks up one container by id across all managers and returns the first key found, or
        /// null when the query fails or returns no key. Product mapping uses it to find a parent
        /// container's host.
        /// </summary>
        private LicenseModel GetLicenseInfo(string haspId, string vendorCode)
        {
            var scope = new HaspScopeBuilder().AddHaspId(haspId).Build();
            var info = _haspOperation.GetInfo(scope, _format, vendorCode);

            if (info.Status != HaspStatus.HASP_STATUS_OK)
            {
                return null;
            }

            var hasp = XmlUtil.Deserialize<XmlHaspInfo>(info.Result);
            foreach (var host in hasp.Hosts)
            {
                foreach (var key in host.HostKeys)
                {
                    return FromHaspInfo(key, host);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a LicenseModel from one key. Products come from the product mapper, which can
        /// query the license manager again for parent containers. An exception while mapping
        /// products is traced and the method carries on.
        /// </summary>
        private LicenseModel FromHaspInfo(XmlHostKey model, XmlHost host)
        {
            var license = new LicenseModel()
            {
                Id = model.Id,
                Type = model.Type,
                HostName = host.HostName,
                IsRehostable = model.IsRehostable,
                VendorId = model.Vendor.Id,
                IsLocked = CheckForLockedFeatures(model)
            };
            try
            {
                license.Products = model.Product.Select(x => FromHaspInfo(x, model)).ToList();
            }
            catch (Exception ex)
            {
                TraceUtil.TraceIt("ERROR: [" + ex.Message + "]");
            }
            // On this machine, every feature is marked not detachable but detach-enabled.
            if (license.HostName.ToUpper().Equals(Environment.MachineName.ToUpper(),StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var product in license.Products)
                {
                    foreach (var feature in product.Features)
                    {
                        feature.Detachable = false;
                        feature.DetachEnabled = true;
                    }
                }

            }
            else
            {
                bool detachEnabled = false;
                try
                {
                    // Opens an admin connection to the key's host for each key mapped. A missing
                    // enabledetach element (ElementUndefined) counts as enabled, and any other
                    // HaspAdminApiException status leaves it disabled. Other exception types are
                    // not caught here.
                    var admin = new SentinelConfigurationManager(host.HostName, 1947, "");
                    var config = admin.GetConfiguration();
                    detachEnabled = config.DetachEnabled;
                }
                catch (HaspAdminApiException adminEx)
                {
                    if (adminEx.Status == SafeNet.Sentinel.AdminStatus.ElementUndefined)
                    {
                        detachEnabled = true;
                    }
                }

                // For remote hosts, both flags follow the host setting and override the
                // per-feature detachable values set by the feature mapper.
                foreach (var product in license.Products)
                {
                    foreach (var feature in product.Features)
                    {
                        feature.DetachEnabled = detachEnabled;
                        feature.Detachable = detachEnabled;
                    }
                }

            }
            return license;
        }

        private bool CheckForLockedFeatures(XmlHostKey model)
        {
            foreach (var product in model.Product)
            {
                return product.Features.Any(f => f.Locked);
            }

            return false;
        }

        /// <summary>
        /// Maps one product. Detach settings from the configuration manager apply only when exactly
        /// one matching entry exists; zero or several entries keep the defaults set above. Any
        /// exception in that block, including a missing vendor code, is swallowed so the product is
        /// still mapped.
        /// </summary>
        private LicenseProductModel FromHaspInfo(XmlProduct model, XmlHostKey keyModel)
        {
            var license = new LicenseProductModel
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
                var associatedProducts = _configurationManager.GetProductDetachInformation(model.Id, keyModel.Id);
                if (associatedProducts.Count == 1)
                {
                    var product = associatedProducts.First();
                    license.MaxDetachDays = product.DetachMaxDays;
                    license.ParentId = product.ParentId;
                    license.IsCommuter = product.IsCommuter;
                    license.SeatsFree = product.SeatsFree;
                    // A non-blank ParentId other than "0" names a parent container. Its host name
                    // is looked up so ReturnProduct can address the cancel request there; it is
                    // null when the parent is not found.
                    if (!string.IsNullOrWhiteSpace(product.ParentId) && product.ParentId != "0")
                    {
                        var parentLicense = this.GetLicenseInfo(product.ParentId, VendorCodes[keyModel.Vendor.Id]);
                        license.ParentHostName = parentLicense?.HostName;
                    }
                }
            }
            catch
            {
                // ignore.
            }

            // Features are mapped after the detach lookup. Their detach flags are later
            // overwritten per host in the key mapper.
            license.Features = model.Features.Select(x => FromHaspInfo(x)).ToList();
            return license;
        }

        /// <summary>
        /// Maps one feature. Accessibility starts at None and gains a flag for each matching
        /// attribute. For example, export "network,display" with seats "5" gives Network |
        /// RemoteDesktop and Concurrency 5; a non-numeric seats value leaves Concurrency unchanged.
        /// </summary>
        private LicenseFeatureModel FromHaspInfo(XmlFeature model)
        {
            var feature = new LicenseFeatureModel();

            feature.Id = model.Id;
            feature.Name = model.Name;
            feature.Accessibility = LicenseFeatureAccessibility.None;
            feature.LicenseType = LicenseModelType.Unknown;
            feature.Detachable = model.IsDetachable;
            feature.DetachEnabled = model.IsDetachable;
            feature.Usable = model.Usable;
            

            if (model.VmEnabled)
                feature.Accessibility |= LicenseFeatureAccessibility.VirtualMachine;

            
            if (model.Export.Contains("network"))
            {
                feature.Accessibility |= LicenseFeatureAccessibility.Network;
                {
                    if(int.TryParse(model.Seats, out var seats))
                        feature.Concurrency = seats;
                }
            }

            if (model.Export.Contains("display"))
                feature.Accessibility |= LicenseFeatureAccessibility.RemoteDesktop;

            
            // A non-numeric or absent expiration time leaves ExpirationDate unset.
            if (long.TryParse(model.ExpirationTime, out var expiration))
                feature.ExpirationDate = _epoch.AddSeconds(expiration);

                
            // Any license type not listed here keeps LicenseModelType.Unknown.
            switch (model.LicenseType)
            {
                // Only "trial" maps to TimePeriod, and that type drives the duration block below.
                case "perpetual":
                            feature.LicenseType = LicenseModelType.Perpetual;
                            break;

                    case "executions":
                            feature.LicenseType = LicenseModelType.Execution;
                            break;

                    case "expiration":
                        feature.LicenseType = LicenseModelType.ExpirationDate;
                            break;
                
                    case "trial":
                        feature.LicenseType = LicenseModelType.TimePeriod;
                        break;

                }

            //Calculate feature duration
            if (feature.LicenseType == LicenseModelType.TimePeriod)
            {
                // An unset or "uninitialized" start reports the full length as TrialDuration; for
                // example, total 2592000 gives 30 days. Once a start time is set, the expiry is
                // start plus total seconds after the epoch, replacing any ExpirationDate parsed
                // above. Unparsable numbers leave both fields untouched.
                if (long.TryParse(model.TotalTime, out long totalTime))
                {
                    if (model.TimeStart == null || model.TimeStart == "uninitialized")
                    {
                        feature.TrialDuration = TimeSpan.FromSeconds(totalTime);
                    }
                    else
                    {
                        if (long.TryParse(model.TimeStart, out long timeStart))
                        {
                            feature.ExpirationDate = _epoch.AddSeconds(timeStart + totalTime);
                        }
                    }
                }
            }

            return feature;
        }
    }
}
