/*
 * Configures and queries a license manager service through the Sentinel AdminApi. Each public
 * method builds either an XML action or a scope plus format with the Hasp builders, then hands it
 * to MakeAdminSetRequest or MakeAdminGetRequest. Both go through InternalAdminRequest, which takes
 * a process-wide lock, creates a fresh AdminApi, connects with the host, port and password given
 * to the constructor, and runs the request. Connect and the request each pass through
 * RetryAdminAction, which repeats an attempt up to ten times on a background task bounded by a
 * one-second wait. Results return as AdminApiResponse wrappers carrying the final AdminStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Sentinel.Builders;
using Velnonor.Licensing.Sentinel.Model;
using Velnonor.Licensing.Sentinel.Properties;
using SafeNet.Sentinel;

namespace Velnonor.Licensing.Sentinel.Managers
{
    /// <summary>
    /// Keeps no connection between calls: every public method opens its own AdminApi session, and
    /// the only state shared between instances is the static lock.
    /// </summary>
    public class SentinelConfigurationManager : ISentinelConfigurationManager
    {
        /// <summary>
        /// Default target is the local service on port 1947 with an empty password. The config
        /// format is built by the host and port constructor.
        /// </summary>
        public SentinelConfigurationManager() : this("localhost", 1947)
        {
        }

        /// <summary>
        /// Stores the connection target for later Connect calls and builds, once, the admin config
        /// format that GetConfiguration reuses. Nothing is contacted until a request is made.
        /// </summary>
        public SentinelConfigurationManager(string host, ushort port, string password = "")
        {
            _host = host;
            _port = port;
            _password = password;
            _format = new HaspFormatBuilder("admin").AddElement("config").AddSimpleElement("*").Build();
        }

        public AdminApiResponse<XmlAdminConfig> GetConfiguration()
        {
            XmlAdminResponse response;
            AdminStatus status = MakeAdminGetRequest(_format, out response);
            // When the request did not return HASP_STATUS_OK, response is the default-constructed
            // XmlAdminResponse set by MakeAdminGetRequest, so Config comes from that default
            // object rather than from the service.
            return new AdminApiResponse<XmlAdminConfig>(status, response.Config);
        }

        public AdminApiResponse<bool> EnableAccessFromRemoteClient(RemoteAccess access)
        {
            string accessType;
            // Maps the enum to the text value sent to the service. NoOne is sent as "0", and any
            // value other than Secure, Split or NoOne, including an undefined cast, falls through
            // to "anyone".
            switch (access)
            {
                case RemoteAccess.Secure:
                    accessType = "secure";
                    break;
                case RemoteAccess.Split:
                    accessType = "split";
                    break;
                case RemoteAccess.NoOne:
                    accessType = "0";
                    break;
                default:
                    accessType = "anyone";
                    break;
            }

            // The setting and a writeconfig element go out as one action in a single set request,
            // so one status covers both; every set method below follows this pattern.
            string action = new HaspActionBuilder()
                .AddElement("accessfromremote")
                .AddValue(accessType)
                .CloseElement()
                .AddElement("writeconfig")
                .Build();
            // FromStatus wraps the AdminStatus. A set request is never retried once connected, so
            // this status comes from a single attempt.
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        public AdminApiResponse<bool> EnableAccessToRemoteHost(bool enable)
        {
            string action = new HaspActionBuilder()
                .AddElement("accesstoremote")
                .AddValue(enable)
                .CloseElement()
                .AddElement("writeconfig")
                .Build();
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        public AdminApiResponse<bool> AddAccessRestriction(string accessRestriction)
        {
            string action = new HaspActionBuilder()
                .AddElement("access_restriction")
                .AddValue(accessRestriction)
                .CloseElement()
                .AddElement("writeconfig")
                .Build();
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        public AdminApiResponse<bool> AddAccessRestriction(string host, bool allow)
        {
            string accessRestriction = allow ? "allow" : "deny";
            accessRestriction += "=" + host;
            return AddAccessRestriction(accessRestriction);
        }

        /// <summary>
        /// Replaces the whole list: the clear element comes first, then one access_restriction per
        /// entry in enumeration order, then writeconfig. An empty sequence leaves only the clear
        /// and writeconfig, the same action ClearAccessRestrictions sends.
        /// </summary>
        public AdminApiResponse<bool> SetAccessRestrictions(IEnumerable<string> restrictions)
        {
            var actionsBuilder = new HaspActionBuilder()
                .AddElement("access_restrictions_clear")
                .CloseElement();
            foreach (string restriction in restrictions)
            {
                actionsBuilder = actionsBuilder.AddElement("access_restriction")
                    .AddValue(restriction)
                    .CloseElement();
            }
            string action = actionsBuilder
                .AddElement("writeconfig")
                .Build();
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        public AdminApiResponse<bool> ClearAccessRestrictions()
        {
            string action = new HaspActionBuilder()
                .AddElement("access_restrictions_clear")
                .CloseElement()
                .AddElement("writeconfig")
                .Build();
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        public AdminApiResponse<bool> AddServerAddress(string remoteAddr)
        {
            string action = new HaspActionBuilder()
                .AddElement("serveraddr")
                .AddValue(remoteAddr)
                .CloseElement()
                .AddElement("writeconfig")
                .Build();
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        /// <summary>
        /// Uses the same replace pattern as SetAccessRestrictions, with serveraddrs_clear followed
        /// by one serveraddr per host. An empty sequence sends the same action as
        /// ClearRemoteServerAddresses.
        /// </summary>
        public AdminApiResponse<bool> SetServerAddresses(IEnumerable<string> hosts)
        {
            HaspActionElementBuilder actionsBuilder = new HaspActionBuilder()
                .AddElement("serveraddrs_clear")
                .CloseElement();
            foreach (string host in hosts)
            {
                actionsBuilder = actionsBuilder.AddElement("serveraddr")
                    .AddValue(host)
                    .CloseElement();
            }
            string action = actionsBuilder
                .AddElement("writeconfig")
                .Build();
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        /// <summary>
        /// Sends both detach settings in one action, enabledetach before detachmaxdays. maxdays is
        /// passed through as given, with no range check here.
        /// </summary>
        public AdminApiResponse<bool> SetDetachConfiguration(bool enable, int maxdays)
        {
            string action = new HaspActionBuilder()
                .AddElement("enabledetach")
                .AddValue(enable)
                .CloseElement()
                .AddElement("detachmaxdays")
                .AddValue(maxdays)
                .CloseElement()
                .AddElement("writeconfig")
                .Build();
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        /// <summary>
        /// Builds the same accesstoremote action as EnableAccessToRemoteHost.
        /// </summary>
        public AdminApiResponse<bool> SetAllowRemote(bool allowRemote)
        {
            var action = new HaspActionBuilder()
                .AddElement("accesstoremote")
                .AddValue(allowRemote)
                .CloseElement()
                .AddElement("writeconfig")
                .Build();
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        public AdminApiResponse<bool> ClearRemoteServerAddresses()
        {
            string action = new HaspActionBuilder()
                .AddElement("serveraddrs_clear")
                .CloseElement()
                .AddElement("writeconfig")
                .Build();
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(action));
        }

        public AdminApiResponse<IEnumerable<XmlAdminSessions>> GetSessionInformation(int productId, string haspId)
        {
            Log.For(this).Verbose("GetSessionInformation Start [{productId}] [{haspId}]", productId, haspId);
            var scopeBuilder = new HaspScopeBuilder();
            HaspScopeBuilderBase productParent = scopeBuilder;
            if (!string.IsNullOrWhiteSpace(haspId))
            {
                // And scope: the product is nested in the hasp, so sessions must match both the hasp
                // id and the product id. Without a hasp id, only the product id is used.
                productParent = scopeBuilder.And().HaspId(haspId);
            }
            // productParent is still the root builder when haspId is null, empty or whitespace, so
            // in that case the product condition is added at the top level.
            productParent.And().ProductId(productId.ToString());
            string scope = scopeBuilder.Build();

            string format = new HaspFormatBuilder("admin").AddElement("session").AddSimpleElement("*").Build();

            XmlAdminResponse response;
            AdminStatus adminStatus = MakeAdminGetRequest(scope, format, out response);
            Log.For(this).Verbose("GetSessionInformation End [{productId}] [{haspId}]", productId, haspId);
            // Sessions are passed back whatever the status. On failure they come from the default
            // response, unlike the product and feature queries, which substitute an empty list.
            return new AdminApiResponse<IEnumerable<XmlAdminSessions>>(adminStatus, response.Sessions);
        }

        public AdminApiResponse<IEnumerable<XmlAdminProduct>> GetProductDetachInformation(int productId, string haspId = "")
        {
            Log.For(this).Verbose("GetProductDetachInformation Start [{productId}] [{haspId}]", productId, haspId);
            var scopeBuilder = new HaspScopeBuilder();
            // The scope narrows only by hasp id. The product id is not part of the scope and is
            // applied after the response arrives.
            if (!string.IsNullOrWhiteSpace(haspId))
            {
                scopeBuilder.And().HaspId(haspId);
            }

            string scope = scopeBuilder.Build();

            string format = new HaspFormatBuilder("admin").AddElement("product").AddSimpleElement("*").Build();
            XmlAdminResponse response;
            AdminStatus status = MakeAdminGetRequest(scope, format, out response);
            // Filters on the client side; with productId 5, only products whose ProductId is 5 are
            // kept. Any non-OK status, including HASP_NOT_IMPL, yields an empty list.
            var products = status == AdminStatus.HASP_STATUS_OK
                ? response.Products.Where(p => p.ProductId == productId).ToList()
                : new List<XmlAdminProduct>();
            Log.For(this).Verbose("GetProductDetachInformation End [{productId}] [{haspId}]", productId, haspId);
            return new AdminApiResponse<IEnumerable<XmlAdminProduct>>(status, products);
        }

        public AdminApiResponse<IEnumerable<XmlAdminFeature>> GetFeaturesInformation(string haspId = "")
        {
            Log.For(this).Verbose("GetFeaturesInformation Start [{haspId}]", haspId);
            var scopeBuilder = new HaspScopeBuilder();
            if (!string.IsNullOrWhiteSpace(haspId))
            {
                scopeBuilder.And().HaspId(haspId);
            }

            string scope = scopeBuilder.Build();

            string format = new HaspFormatBuilder("admin").AddElement("feature").AddSimpleElement("*").Build();
            XmlAdminResponse response;
            AdminStatus status = MakeAdminGetRequest(scope, format, out response);
            // On HASP_STATUS_OK, all features in the scope are returned unfiltered; any other
            // status gives an empty list.
            var features = status == AdminStatus.HASP_STATUS_OK
                ? response.Features
                : new List<XmlAdminFeature>();
            Log.For(this).Verbose("GetFeaturesInformation End [{haspId}]", haspId);
            return new AdminApiResponse<IEnumerable<XmlAdminFeature>>(status, features);
        }

        public AdminApiResponse<bool> SetVelnonorProductDefinitions()
        {
            // The resource text is passed unchanged as the complete set action, with no builder
            // involved.
            string definitions = Resources.ResourceManager.GetString("79264");
            return SetProductDefinitions(definitions);
        }

        public AdminApiResponse<bool> SetBuildItProductDefinitions()
        {
            string builditDefinitions = Resources.ResourceManager.GetString("2147484");
            return SetProductDefinitions(builditDefinitions);
        }

        private AdminApiResponse<bool> SetProductDefinitions(string definitions)
        {
            return AdminApiResponse<bool>.FromStatus(MakeAdminSetRequest(definitions));
        }

        /// <summary>
        /// Make a request to the admin api to get data. Apply retry and timeout as needed.
        /// </summary>
        private AdminStatus MakeAdminGetRequest(string format, out XmlAdminResponse requestResponse)
        {
            // Uses the scope produced by an empty HaspScopeBuilder, with no hasp or product
            // conditions added.
            return MakeAdminGetRequest(new HaspScopeBuilder().Build(), format, out requestResponse);
        }

        /// <summary>
        /// Make a request to the admin api to get data. Apply retry and timeout as needed.
        /// </summary>
        private AdminStatus MakeAdminGetRequest(string scope, string format, out XmlAdminResponse requestResponse)
        {
            // Assigned before the request so that the out value is a default object on every
            // return path, including a failed connection and a failed deserialize.
            requestResponse = new XmlAdminResponse();
            AdminResult result = InternalAdminRequest(
                adminApi =>
                {
                    string mergedXml = null;
                    return new AdminResult(adminApi.adminGet(scope, format, ref mergedXml), mergedXml);
                },
                (adminResult) =>
                {
                    // Retries only when the attempt returned no output and a status other than OK
                    // or HASP_NOT_IMPL. For example, an error status with an XML body stops at
                    // once, while an error with empty output is tried again, up to ten times.
                    if (!string.IsNullOrWhiteSpace(adminResult.Output)) return false;
                    var status = adminResult.Status;

                    return status != AdminStatus.HASP_STATUS_OK && status != AdminStatus.HASP_NOT_IMPL;
                });

            switch (result.Status)
            {
                case AdminStatus.HASP_STATUS_OK:
                    try
                    {
                        // A deserialize failure is logged and leaves the default response in place
                        // while the method still returns HASP_STATUS_OK, so callers see success
                        // with empty data.
                        requestResponse = XmlUtil.Deserialize<XmlAdminResponse>(result.Output);
                    }
                    catch (Exception e)
                    {
                        Log.For(this).Here(e).Error($"Unable to convert data from HASP Admin API. Status = [{result.Status}], Output = [{result.Output}]");
                    }
                    break;
                case AdminStatus.HASP_NOT_IMPL:
                    // ignore this propietary message generated by Admin Api
                    break;
                default:
                    Log.For(this).Error($"Unable to get data from HASP Admin API. Status = [{result.Status}], Output = [{result.Output}]");
                    break;
            }

            // Returns the raw status so callers can tell HASP_NOT_IMPL and errors apart from OK.
            return result.Status;
        }

        /// <summary>
        /// Make a request to the admin api to set data. Apply retry and timeout as needed.
        /// </summary>
        private AdminStatus MakeAdminSetRequest(string action)
        {
            // The predicate never asks for a retry, so the set action runs once; only the Connect
            // step inside InternalAdminRequest is retried.
            AdminResult result = InternalAdminRequest(
                adminApi =>
                {
                    string xmlResponse = null;
                    return new AdminResult(adminApi.adminSet(action, ref xmlResponse), xmlResponse);
                },
                _ => false);

            if (result.Status != AdminStatus.HASP_STATUS_OK)
            {
                Log.For(this).Error($"Unable to set data in HASP Admin API. Status = [{result.Status}], Output = [{result.Output}]");
            }

            return result.Status;
        }

        private AdminStatus Connect(AdminApi adminApi)
        {
            // Retries the connect call while its status is neither OK nor HASP_NOT_IMPL. A
            // HASP_NOT_IMPL result stops the retries but is still not OK, so it is logged and
            // InternalAdminRequest treats it as a failed connection.
            AdminResult result = RetryAdminAction(
                () => new AdminResult(adminApi.connect(_host, _port, _password)),
                (adminResult) =>
                {
                    var status = adminResult.Status;

                    return status != AdminStatus.HASP_STATUS_OK && status != AdminStatus.HASP_NOT_IMPL;
                });

            if (result.Status != AdminStatus.HASP_STATUS_OK)
            {
                Log.For(this).Error($"Unable to connect to HASP Admin API. Status = [{result.Status}]");
            }

            return result.Status;
        }

        /// <summary>
        /// Internal processing, use specific request to get data or set data in Admin API.
        /// </summary>
        private AdminResult InternalAdminRequest(Func<AdminApi, AdminResult> request, Func<AdminResult, bool> retryPredicate)
        {
            AdminApi adminApi;

            // The lock is static, so across all instances only one connect-and-request sequence
            // runs at a time in the process, and each sequence creates and connects its own
            // AdminApi.
            lock (callSentinelLock)
            {
                adminApi = new AdminApi();
                AdminStatus status = Connect(adminApi);
                if (status != AdminStatus.HASP_STATUS_OK)
                {
                    // A failed connection returns its status with empty Output, and the request
                    // delegate is never called.
                    return new AdminResult(status);
                }

                // Connect and the request are wrapped separately in RetryAdminAction, so each gets
                // its own ten tries and its own one-second limit.
                return RetryAdminAction(() => request(adminApi), retryPredicate);
            }
        }

        /// <summary>
        /// Retry an action till it raises a successfully status or the retryPredicate says to stop.
        /// </summary>
        private AdminResult RetryAdminAction(Func<AdminResult> action, Func<AdminResult, bool> retryPredicate)
        {
            // take advantage of the retry and timeout policies over the new sentinel admin api
            Task<AdminResult> task = Task.Run(() =>
            {
                var result = new AdminResult();
                // Each try calls the action again and returns as soon as the predicate declines a
                // retry. With RetryCount 10 and every try asking to retry, the result of the tenth
                // try is returned.
                for (int i = 1; i <= RetryCount; i++)
                {
                    result = action();
                    Log.For(this).Verbose($"HASP Admin API request (Try {i} of {RetryCount}), status = [{result.Status}]");
                    if (!retryPredicate(result)) return result;
                    Log.For(this).Debug($"HASP Admin API request failed (Try {i} of {RetryCount}), status = [{result.Status}]");
                }
                return result;
            });

            // The wait bounds all tries together, not each one: ten attempts share one second. If
            // the wait expires, HASP_CONTACT_SERVER is returned in place of any result from the
            // task.
            if (!task.Wait(Timeout))
            {
                Log.For(this).Warning("HASP Admin API request failed due to timeout");
                return new AdminResult(AdminStatus.HASP_CONTACT_SERVER);
            }

            // Reached only when the task finished in time. An exception thrown inside action
            // comes out here wrapped in an AggregateException.
            return task.Result;
        }

        /// <summary>
        /// RetryCount and Timeout apply to every retried step, connect and get alike.
        /// </summary>
        private const int RetryCount = 10;
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(1);

        private readonly string _host;
        private readonly ushort _port;
        private readonly string _password;
        private readonly string _format;
        /// <summary>
        /// Static, so it is shared by every instance of this class.
        /// </summary>
        private static readonly object callSentinelLock = new object();

        /// <summary>
        /// Pairs a status with the text returned by an admin call. Output starts as an empty
        /// string, but the two-argument constructor stores whatever it is given, such as a ref
        /// variable that started as null; the get predicate tests it with IsNullOrWhiteSpace.
        /// </summary>
        private class AdminResult
        {
            internal AdminStatus Status { get; set; }
            internal string Output { get; set; } = string.Empty;

            internal AdminResult()
            {
            }

            /// <summary>
            /// Used for results with no output, such as connect attempts, failed connections and
            /// the timeout status.
            /// </summary>
            internal AdminResult(AdminStatus status)
            {
                Status = status;
            }

            internal AdminResult(AdminStatus status, string output)
            {
                Status = status;
                Output = output;
            }
        }
    }
}
