using Velnonor.Licensing.Sentinel.Infrastructure;
using Velnonor.Licensing.Sentinel.Model;
using SafeNet.Sentinel;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;

namespace Velnonor.Licensing.Sentinel
{
    /// <summary>
    /// Provides acess to the sentinel configuration
    /// </summary>
    public class SentinelConfigurationManager : ISentinelConfigurationManager
    {
        /// <summary>
        /// Connection settings are fixed at construction; every public method opens its own
        /// connection with these values.
        /// </summary>
        private string _host;
        private ushort _port;
        private string _password;

        /// <summary>
        /// Initializes a new instance of the <see cref="SentinelConfigurationManager"/> class with default host and port
        /// </summary>
        public SentinelConfigurationManager()
        {
            // The default targets the server on the local machine at port 1947, with no
            // administration password.
            this._host = "localhost";
            this._port = 1947;
            this._password = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SentinelConfigurationManager"/> class with specified hos and port
        /// </summary>
        /// <param name="host">Hostname</param>
        /// <param name="port">Port</param>
        /// <param name="password">Administration password</param>
        public SentinelConfigurationManager(string host, ushort port, string password = "")
        {
            this._host = host;
            this._port = port;
            this._password = password;
        }

        /// <summary>
        /// Connects to the "adminApi" service
        /// </summary>
        /// <param name="adminApi"><see cref="AdminApi"/></param>
        private void Connect(AdminApi adminApi)
        {
            // Each call gets a fresh AdminApi and connects again, so no connection state is shared
            // between methods.
            var response = adminApi.connect(this._host, this._port, this._password);
            if(response != AdminStatus.StatusOk)
            {
                // A failed connect yields only a status code and no server text, so the exception
                // message is empty.
                throw new HaspAdminApiException(string.Empty, response);
            }
        }

        /// <summary>
        /// Gets the configuration from the administration API
        /// </summary>
        /// <returns>Configuration</returns>
        public XmlAdminConfig GetConfiguration()
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            var responseString = string.Empty;

            // Asking for "*" under config returns every configuration field in one response.
            var request = new HaspFormatBuilder("admin")
                .AddElement("config", (cf) =>
                {
                    cf.AddSimpleElement("*");
                })
                .Build();

            var scope = new HaspScopeBuilder().Build();

            this.Connect(adminApi);
            responseCode = adminApi.adminGet(scope, request, ref responseString);
            // The response is deserialized before the status check so the server's own status text
            // can go into the exception. Deserialization may yield null on failure, hence the
            // null-conditional access.
            var response = XmlUtil.Deserialize<XmlAdminResponse>(responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(response?.Status?.Text, responseCode);
            }
            return response.Config;
        }

        /// <summary>
        /// Gets request format to set servers
        /// </summary>
        /// <param name="itemsToSave">Items</param>
        /// <param name="clearFirst">Clear servers first</param>
        /// <returns>Request string</returns>
        private string GetRequestFormatToSetServers(List<string> itemsToSave, bool clearFirst)
        {
            var requestString = new StringBuilder();
            // The returned fragment has this form: <config>[<serveraddrs_clear
            // />]<serveraddr>…</serveraddr>…<writeconfig /></config>.
            requestString.Append("<config>");
            if (clearFirst)
            {
                // The clear is written before the addresses so that a full replacement keeps only
                // the new entries.
                requestString.Append("<serveraddrs_clear />");
            }
            // The writeconfig element is appended when at least one item is present, or when
            // clearFirst is set so that the clear is persisted.
            if (itemsToSave != null && itemsToSave.Count > 0)
            {
                foreach (var item in itemsToSave)
                {
                    // Escaping keeps host strings from breaking the XML. For example, "a&b"
                    // becomes "a&amp;b" and "<" becomes "&lt;".
                    requestString.Append("<serveraddr>" + SecurityElement.Escape(item) + "</serveraddr>");
                }
                requestString.Append("<writeconfig />");
            }
            else if (clearFirst)
            {
                requestString.Append("<writeconfig />");
            }
            requestString.Append("</config>");
            return requestString.ToString();
        }

        /// <summary>
        /// Sets which hosts may access this server from remote
        /// </summary>
        /// <param name="access">Allowed Hosts</param>
        /// <returns>true or false</returns>
        public bool EnableAccessFromRemoteClient(string access)
        {
            var adminApi = new AdminApi();
            this.Connect(adminApi);
            
            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            hasp_scope.Build();

            // Build Format
            var sbFormat = new StringBuilder();
            sbFormat.Append("<config>");
            // The value is escaped and sent as given; this method does not interpret or validate
            // it.
            sbFormat.Append("<accessfromremote>" + SecurityElement.Escape(access) + "</accessfromremote>");
            sbFormat.Append("<writeconfig/>");
            sbFormat.Append("</config>");

            // Get Response
            var xmlFormat = sbFormat.ToString();
            var response = string.Empty;
            // The result reflects the status code returned here.
            var responseCode = adminApi.adminSet(xmlFormat, ref response);
            return responseCode == AdminStatus.StatusOk;
        }

        /// <summary>
        /// Gets format to set access restrictions
        /// </summary>
        /// <param name="itemsToSave">Items</param>
        /// <param name="allow">Allow to save</param>
        /// <returns>Request string</returns>
        private string GetRequestFormatToSetAccessRestrictions(List<string> itemsToSave, bool allow)
        {
            var requestString = new StringBuilder();
            requestString.Append("<config>");
            if (itemsToSave != null && itemsToSave.Count > 0)
            {
                foreach (var item in itemsToSave)
                {
                    // Every item in one call gets the same prefix, so allow and deny entries
                    // cannot be mixed in a single request.
                    var limit = allow ? "allow" : "deny";
                    limit = string.Format("{0}={1}",limit,SecurityElement.Escape(item));

                    requestString.Append($"<access_restriction>{limit}</access_restriction>");
                }
                // As with server addresses, writeconfig is added only when there are items, so a
                // null or empty list sends an empty config.
                requestString.Append("<writeconfig />");
            }
            requestString.Append("</config>");
            return requestString.ToString();
        }

        /// <summary>
        /// Add a host with access restriction
        /// </summary>
        /// <param name="host">Host</param>
        /// <param name="allow">Allow or not-allow</param>
        /// <returns>status</returns>
        public bool AddAccessRestrictions(string host, bool allow)
        {
            var adminApi = new AdminApi();
            this.Connect(adminApi);

            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            hasp_scope.Build();

            // Build Format
            var hosts = new List<string>
            {
                host
            };

            // Get Response
            var xmlFormat = GetRequestFormatToSetAccessRestrictions(hosts, allow);
            var response = string.Empty;
            var responseCode = adminApi.adminSet(xmlFormat, ref response);
            // This returns false on a non-OK status instead of throwing, unlike the void setters
            // below.
            return responseCode == AdminStatus.StatusOk;
        }

        /// <summary>
        /// Determines if access from remote client is enabled
        /// </summary>
        /// <returns>Is Enabled</returns>
        public string IsAccessFromRemoteClientEnabled()
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            string responseString = string.Empty;
            this.Connect(adminApi);

            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            var scope = hasp_scope.Build();

            // Build Format
            var request = new HaspFormatBuilder("admin")
                .AddElement("config", (cf) =>
                {
                    cf.AddSimpleElement("*");
                })
                .Build();

            responseCode = adminApi.adminGet(scope, request, ref responseString);
            var response = XmlUtil.Deserialize<XmlAdminResponse>(responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(response?.Status?.Text, responseCode);
            }
            // This returns the raw AccessFromRemote string from the configuration, not a boolean.
            return response.Config.AccessFromRemoteAsString;
        }

        /// <summary>
        /// Determines if remote access is enabled
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsRemoteAccessEnabled()
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            string responseString = string.Empty;
            this.Connect(adminApi);

            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            var scope = hasp_scope.Build();

            // Build Format
            var request = new HaspFormatBuilder("admin")
                .AddElement("config", (cf) =>
                {
                    cf.AddSimpleElement("*");
                })
                .Build();

            // The full configuration is fetched even though only one field is read.
            responseCode = adminApi.adminGet(scope, request, ref responseString);
            var response = XmlUtil.Deserialize<XmlAdminResponse>(responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(response?.Status?.Text, responseCode);
            }
            return response.Config.AccessToRemote;
        }

        /// <summary>
        /// Determines if broadcast search is enabled
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsBroadcastSearchEnabled()
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            string responseString = string.Empty;
            this.Connect(adminApi);

            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            var scope = hasp_scope.Build();

            // Build Format
            var request = new HaspFormatBuilder("admin")
                .AddElement("config", (cf) =>
                {
                    cf.AddSimpleElement("*");
                })
                .Build();

            responseCode = adminApi.adminGet(scope, request, ref responseString);
            var response = XmlUtil.Deserialize<XmlAdminResponse>(responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(response?.Status?.Text, responseCode);
            }
            return response.Config.BroadcastSearch;
        }

        /// <summary>
        /// Enables remote access
        /// </summary>
        /// <param name="enable">Enabled or not</param>
        /// <returns>true or false</returns>
        public bool EnableRemoteAccess(bool enable)
        {
            var adminApi = new AdminApi();

            this.Connect(adminApi);
            
            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            hasp_scope.Build();

            // Build Format
            var sbFormat = new StringBuilder();
            sbFormat.Append("<config>");
            // Interpolating a bool gives "True" or "False" with a capital first letter, and that
            // text is sent as is.
            sbFormat.Append($"<accesstoremote>{enable}</accesstoremote>");
            sbFormat.Append("<writeconfig />");
            sbFormat.Append("</config>");

            // Get Response
            var xmlFormat = sbFormat.ToString();
            var response = string.Empty;
            // The method returns true only when the set request succeeds.
            var responseCode = adminApi.adminSet(xmlFormat, ref response);
            return responseCode == AdminStatus.StatusOk;
        }
        
        /// <summary>
        /// Clears the access restrictions and stores the given ones
        /// </summary>
        /// <param name="restrictions">Restrictions to keep</param>
        /// <returns>true or false</returns>
        public bool RemoveAccessRestrictionAddress(IEnumerable<string> restrictions)
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            var responseString = string.Empty;
            this.Connect(adminApi);

            var format = new StringBuilder();
            format.Append("<config>");
            // The clear is always sent first, so the stored list becomes exactly the given
            // restrictions.
            format.Append("<access_restrictions_clear />");
            // Count() enumerates the sequence once, and the foreach below enumerates it again, so
            // the sequence must yield the same items both times. Entries are written unchanged
            // apart from escaping, with no allow= or deny= prefix added.
            if (restrictions != null && restrictions.Count() > 0)
            {
                foreach (var restriction in restrictions)
                {
                    format.Append("<access_restriction>" + SecurityElement.Escape(restriction) + "</access_restriction>");
                }
            }
            // writeconfig is always appended so that the clear is persisted even with no
            // restrictions.
            format.Append("<writeconfig/>");
            format.Append("</config>");
            var request = format.ToString();
            responseCode = adminApi.adminSet(request, ref responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                // Set calls return no parsed status text here, so only the code is carried.
                throw new HaspAdminApiException(string.Empty, responseCode);
            }
            return true;
        }

        /// <summary>
        /// Clears the server addresses and stores the given ones
        /// </summary>
        /// <param name="hosts">Hosts to keep</param>
        /// <returns>true or false</returns>
        public bool RemoveServerAddress(IEnumerable<string> hosts)
        {
            var adminApi = new AdminApi();
            this.Connect(adminApi);

            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            hasp_scope.Build();

            // Build Format
            var itemsToSave = new List<string>();
            // A null hosts argument throws NullReferenceException here, before any request is
            // sent.
            foreach (var item in hosts)
            {
                itemsToSave.Add(item);
            }
            // Clearing first turns this into a replacement of the whole address list with the
            // given hosts.
            var clearFirst = true;
            var requestString = this.GetRequestFormatToSetServers(itemsToSave, clearFirst);

            // Get Response
            var response = string.Empty;
            var responseCode = adminApi.adminSet(requestString, ref response);

            return responseCode == AdminStatus.StatusOk;
        }

        /// <summary>
        /// Adds a server address
        /// </summary>
        /// <param name="server">Server</param>
        /// <returns>true or false</returns>
        public bool AddServerAddress(string server)
        {
            var adminApi = new AdminApi();
            this.Connect(adminApi);

            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            hasp_scope.Build();

            // Build Format
            var itemsToSave = new List<string>();
            itemsToSave.Add(server);
            // Without the clear, the address is appended to the existing list.
            var clearFirst = false;
            var requestString = this.GetRequestFormatToSetServers(itemsToSave, clearFirst);

            // Get Response
            var response = string.Empty;
            var responseCode = adminApi.adminSet(requestString, ref response);
            return responseCode == AdminStatus.StatusOk;
        }

        /// <summary>
        /// Gets server addresses
        /// </summary>
        public IEnumerable<string> GetServerAddresses()
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            string responseString = string.Empty;
            this.Connect(adminApi);

            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            var scope = hasp_scope.Build();

            // Build Format
            var request = new HaspFormatBuilder("admin")
                .AddElement("config", (cf) =>
                {
                    cf.AddSimpleElement("*");
                })
                .Build();

            responseCode = adminApi.adminGet(scope, request, ref responseString);
            var response = XmlUtil.Deserialize<XmlAdminResponse>(responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(response?.Status?.Text, responseCode);
            }
            var result = new List<string>();
            // AddRange copies into a new list, so callers get their own copy. It throws
            // ArgumentNullException if ServerAddresses is null.
            result.AddRange(response.Config.ServerAddresses);
            return result;
        }

        /// <summary>
        ///  Sets detach configuration according to input parameters
        /// </summary>
        /// <param name="enable"></param> Enable detaching or not
        /// <param name="maxdays"></param> Max detaching days
        public void SetDetachConfiguration(bool enable, int maxdays)
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            var responseString = string.Empty;
            this.Connect(adminApi);

            // Elements are emitted in the order added. writeconfig comes last so that it persists
            // the values set before it.
            var request = new HaspActionBuilder()
                .AddElement("enabledetach", (el) =>
                {
                    // The enable flag and maxdays are passed unchecked; any range check is left to
                    // the server.
                    el.AddValue(enable);
                })
                .AddElement("detachmaxdays", (el) =>
                {
                    el.AddValue(maxdays);
                })
                .AddElement("writeconfig")
                .Build();
            responseCode = adminApi.adminSet(request, ref responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(string.Empty, responseCode);
            }
        }

        /// <summary>
        /// Allows remote access from defined addresses
        /// </summary>
        /// <param name="allowRemote">Allow remote access</param>
        public void SetAllowRemote(bool allowRemote)
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            var responseString = string.Empty;
            this.Connect(adminApi);

            var request = new HaspActionBuilder()
                .AddElement("accesstoremote", (el) =>
                {
                    el.AddValue(allowRemote);
                })
                .AddElement("writeconfig")
                .Build();
            responseCode = adminApi.adminSet(request, ref responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(string.Empty, responseCode);
            }
        }

        /// <summary>
        /// Add an address to allow remote access from
        /// </summary>
        /// <param name="remoteAddr"></param> Remote host IP address
        public void AddRemoteServerAddress(string remoteAddr)
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            var responseString = string.Empty;
            this.Connect(adminApi);

            var request = new HaspActionBuilder()
                .AddElement("serveraddr", (el) =>
                {
                    // The address is handed to the builder unvalidated.
                    el.AddValue(remoteAddr);
                })
                .AddElement("writeconfig")
                .Build();
            responseCode = adminApi.adminSet(request, ref responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(string.Empty, responseCode);
            }
        }

        /// <summary>
        /// Clear all the remote addresses set for "remote access" feature
        /// </summary>
        public void ClearRemoteServerAddresses()
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            var responseString = string.Empty;
            this.Connect(adminApi);

            var request = new HaspActionBuilder()
                .AddElement("serveraddrs_clear")
                .AddElement("writeconfig")
                .Build();
            responseCode = adminApi.adminSet(request, ref responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(string.Empty, responseCode);
            }
        }

        /// <summary>
        /// Add an access restriction
        /// </summary>
        /// <param name="accessRestriction"></param>
        public void AddAccessRestriction(string accessRestriction)
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            var responseString = string.Empty;
            this.Connect(adminApi);

            var request = new HaspActionBuilder()
                .AddElement("access_restriction", (el) =>
                {
                    // The restriction string is passed whole, so the caller supplies any allow= or
                    // deny= prefix.
                    el.AddValue(accessRestriction);
                })
                .AddElement("writeconfig")
                .Build();
            responseCode = adminApi.adminSet(request, ref responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(string.Empty, responseCode);
            }
        }

        /// <summary>
        ///  Clear all the access restrictions
        /// </summary>
        public void ClearAccessRestrictions()
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            var responseString = string.Empty;
            this.Connect(adminApi);

            var request = new HaspActionBuilder()
                .AddElement("access_restrictions_clear")
                .AddElement("writeconfig")
                .Build();
            responseCode = adminApi.adminSet(request, ref responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(string.Empty, responseCode);
            }
        }

        /// <summary>
        /// Gets the product detach information
        /// </summary>
        public List<XmlAdminProduct> GetProductDetachInformation(int productId, string haspId = "")
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            string responseString = string.Empty;
            this.Connect(adminApi);

            // Build Blueprint
            var hasp_scope = new HaspScopeBuilder();
            // A null, empty or whitespace haspId adds no key filter, so the scope covers all keys
            // the server reports.
            if(!string.IsNullOrWhiteSpace(haspId))
            {
                hasp_scope.AddHaspId(haspId);
            }
            var scope = hasp_scope.Build();

            // Build Format
            var request = new HaspFormatBuilder("admin")
                .AddElement("product", (pr) =>
                {
                    // All product fields are requested so that the detach data is present for each
                    // product.
                    pr.AddSimpleElement("*");
                })
                .Build();

            responseCode = adminApi.adminGet(scope, request, ref responseString);
            var response = XmlUtil.Deserialize<XmlAdminResponse>(responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(response?.Status?.Text, responseCode);
            }
            // Filtering by product id happens on the client side. No match gives an empty list,
            // and a null Products collection throws ArgumentNullException.
            return response.Products.Where(p => p.ProductId == productId).ToList();
        }
        
        /// <summary>
        /// Gets the access restrictions
        /// </summary>
        /// <returns>Access restrictions</returns>
        public IEnumerable<string> GetAccessRestrictions()
        {
            var adminApi = new AdminApi();
            AdminStatus responseCode;
            var responseString = string.Empty;
            this.Connect(adminApi);

            // Build Scope
            var hasp_scope = new HaspScopeBuilder();
            var scope = hasp_scope.Build();

            // Build Format
            var request = new HaspFormatBuilder("admin")
                .AddElement("config", (cf) =>
                {
                    cf.AddSimpleElement("*");
                })
                .Build();

            responseCode = adminApi.adminGet(scope, request, ref responseString);
            var response = XmlUtil.Deserialize<XmlAdminResponse>(responseString);

            if (responseCode != AdminStatus.StatusOk)
            {
                throw new HaspAdminApiException(response?.Status?.Text, responseCode);
            }
            var result = new List<string>();
            // The list is copied as on the server, each entry keeping its allow= or deny= form if
            // present. A null AccessRestrictions value throws.
            result.AddRange(response.Config.AccessRestrictions);
            return result;
        }
    }
}
