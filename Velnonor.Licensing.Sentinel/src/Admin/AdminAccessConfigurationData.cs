using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using SafeNet.Sentinel;
using Velnonor.Licensing.Sentinel.Diagnostics;

namespace Velnonor.Licensing.Sentinel.Admin
{
    /// <summary>Helper class to access admin API for reading and setting values in /config section</summary>
    internal class AdminAccessConfigurationData
    {
        #region fields

        /// <summary>
        /// Stays null only if the constructor throws, so every null check below is a guard rather
        /// than a state reached after construction.
        /// </summary>
        private readonly AdminApi _adminApi = null;
        private const string ServerName = "localhost"; // i.e. localhost or 127.0.0.1
        private const ushort ServerPortNumber = 1947;

        #endregion

        #region constructor

        /// <summary>Default constructor - opens connection to 'Admin'</summary>
        public AdminAccessConfigurationData()
        {
            // The third argument is an empty string passed as given. The connect status is only
            // traced, so a failed connect does not stop construction and later calls report their
            // own status.
            _adminApi = new AdminApi(ServerName, ServerPortNumber, string.Empty);
            AdminStatus res = _adminApi.connect();

            // A failed connect shows up only in the trace, so read it when later calls return
            // empty results.
            PrintState(res, string.Empty, "AdminAccessConfigurationData");
        }

        #endregion

        #region properties

        /// <summary>Gets content of config - all available fields</summary>
        public ConfigAdminResponse ConfigurationData { get; private set; }

        /// <summary>Gets available license packages</summary>
        public ConfigAdminResponseSimple ConfigurationDataSimple { get; private set; }

        /// <summary>Gets or sets text of response to call <see cref="LoadConfigurationData"/></summary>
        public string ConfigurationDataText { get; private set; }

        /// <summary>Gets or sets text of response to call <see cref="LoadAccessToRemote"/></summary>
        public string ConfigurationDataSimpleText { get; private set; }

        #endregion

        #region public methods

        #region maintain data to be accessible for direct usage

        /// <summary>Load data for /config element</summary>
        /// <remarks>Calling this method adds some time to your application - therefore call it
        /// if required only e.g. when opening a manage page</remarks>
        public void LoadConfigurationData()
        {
            // Reset first so that a failed call leaves no stale data from an earlier load visible
            // through the properties.
            this.ConfigurationData = null;
            this.ConfigurationDataText = string.Empty;

            if (_adminApi != null)
            {
                string requestClientStr = string.Empty;
                // The name "*" asks for every element under config, which is why the full
                // ConfigAdminResponse shape is used to read the reply.
                string requestAdminStr = @"<?xml version = ""1.0"" encoding=""UTF-8"" ?><admin>	<config>		<element name = ""*""/>	</config></admin>";

                // The same variable serves as the empty client scope and as the ref that receives
                // the reply, so after this call it holds the response text, not the request.
                AdminStatus res = _adminApi.adminGet(requestClientStr, requestAdminStr, ref requestClientStr);
                // Trimmed before tracing and deserializing so that surrounding whitespace does not
                // end up in ConfigurationDataText.
                requestClientStr = requestClientStr.Trim();

                PrintState(res, requestClientStr, "AdminAccessConfigurationData");

                // Deserializing is attempted only on StatusOk. A malformed reply still throws from
                // Deserialize to the caller.
                if (res == AdminStatus.StatusOk)
                {
                    // deserialize configuration data
                    XmlSerializer serializer = XmlSerializer.FromTypes(new Type[] { typeof(ConfigAdminResponse) })[0];
                    using (StringReader input = new StringReader(requestClientStr))
                        this.ConfigurationData = ((ConfigAdminResponse)serializer.Deserialize(input));
                    this.ConfigurationDataText = requestClientStr;
                }
            }
        }

        /// <summary>Checks whether access to remote license managers is enabled</summary>
        /// <remarks>Calling this method adds some time to your application - therefore call it
        /// if required only e.g. when opening a manage page</remarks>
        public bool CanAccessToRemote()
        {
            // Stays false on any error, so a failed query reads as "remote access disabled".
            bool canAccess = false;

            // These properties belong to LoadAccessToRemote, and this method clears them without
            // filling them again.
            this.ConfigurationDataSimple = null;
            this.ConfigurationDataSimpleText = string.Empty;

            if (_adminApi != null)
            {
                string requestClientStr = string.Empty;
                string comString = string.Empty;
                string requestAdminStr = @"<?xml version = ""1.0"" encoding=""UTF-8"" ?><admin>	<config>		<element name = ""accesstoremote""/>	</config></admin>";

                AdminStatus res = _adminApi.adminGet(comString, requestAdminStr, ref requestClientStr);
                requestClientStr = requestClientStr.Trim();

                PrintState(res, requestClientStr, "AdminAccessConfigurationData");

                if (res == AdminStatus.StatusOk)
                {
                    string value = GetFieldValue(requestClientStr, "accesstoremote");
                    // Only the exact text "1" counts as enabled; "true", " 1" or an empty value
                    // all give false.
                    if (value == "1")
                        canAccess = true;
                }
            }

            return canAccess;
        }

        /// <summary>Gets server guid and server name</summary>
        /// <returns>Returns "guid:name" if known - otherwise nothing</returns>
        public string GetServerGuid()
        {
            string result = string.Empty;

            this.ConfigurationDataSimple = null;
            this.ConfigurationDataSimpleText = string.Empty;

            // Returns an empty string here, whereas a successful call returns at least ":".
            if (_adminApi == null)
                return result;

            string requestClientStr = string.Empty;
            string comString = string.Empty;
            string requestAdminStr = "<?xml version = \"1.0\" encoding=\"UTF-8\" ?><admin>\t<license_manager>    <element name=\"servername\" />    <element name=\"serverguid\" />\t</license_manager></admin>";

            AdminStatus res = _adminApi.adminGet(comString, requestAdminStr, ref requestClientStr);
            requestClientStr = requestClientStr.Trim();

            PrintState(res, requestClientStr, "AdminAccessConfigurationData");

            if (res != AdminStatus.StatusOk)
                return result;

            // Either key may be missing from the dictionary when the element is not present in the
            // reply.
            Dictionary<string, string> vals = GetFieldValues(requestClientStr, new string[] { "servername", "serverguid" });

            string serverName;
            if (!vals.TryGetValue("servername", out serverName))
                serverName = string.Empty;

            string serverGuid;
            if (!vals.TryGetValue("serverguid", out serverGuid))
                serverGuid = string.Empty;

            // The format is guid first and then name, for example "abc:myhost". With both values
            // missing the result is ":", never empty.
            result =  serverGuid + @":" + serverName;

            return result;
        }

        /// <summary>Get available license server addresses</summary>
        public List<string> GetServerAddresses()
        {
            if (_adminApi == null)
                return new List<string>();

            string requestAdminStr = @"<?xml version = ""1.0"" encoding=""UTF-8"" ?><admin>	<config>		<element name = ""serveraddr""/>	</config></admin>";
            string requestClientStr = string.Empty;
            string comString = string.Empty;

            AdminStatus res = _adminApi.adminGet(comString, requestAdminStr, ref requestClientStr);
            requestClientStr = requestClientStr.Trim();

            // The section label is the method name here, while the other calls trace under the
            // class name.
            PrintState(res, requestClientStr, "GetServerAddresses");

            if (res != AdminStatus.StatusOk)
                return new List<string>();

            ConfigAdminResponse response;
            XmlSerializer serializer = XmlSerializer.FromTypes(new Type[] { typeof(ConfigAdminResponse) })[0];
            using (StringReader input = new StringReader(requestClientStr))
                response = (ConfigAdminResponse)serializer.Deserialize(input);
            
            // This can be null when the reply has no config element, and if an empty reply leaves
            // Serveraddr unset the method returns null rather than an empty list.
            return response.ConfigData.Serveraddr;
        }

        /// <summary>Remove server addresses from available</summary>
        /// <param name="items">addresses do remove (can be Ips or domains)</param>
        /// <returns>Ture on success - False on error</returns>
        public bool RemoveServerAddresses(List<string> items)
        {
            // This reads the current list and then writes the rest back with clearFirst set to
            // true, so the two calls are not atomic. Matching is exact and case-sensitive, and
            // items must not be null.
            List<string> remaining = GetServerAddresses().Where(x => items.Contains(x) == false).ToList();

            // create xml to send request
            return AddServerAddresses(remaining, true);
        }

        /// <summary>Remove all server addresses</summary>
        /// <returns>Ture on success - False on error</returns>
        /// <remarks>Be aware of behavior of sentinels sample code that includes 'clear_first' option which is not available!!!</remarks>
        public bool RemoveAllServerAddresses()
        {
            // With an empty list the request carries only the clear element and no writeconfig
            // element.
            return AddServerAddresses(new List<string>(), true);
        }

        /// <summary>Add server addresses to available</summary>
        /// <param name="items">addresses do add (can be Ips or domains)</param>
        /// <param name="clearFirst">pass true if you want to remove existing addresses</param>
        /// <returns>Ture on success - False on error</returns>
        /// <remarks>Be aware of behavior of sentinels sample code that includes 'clear_first' option which is not available!!!</remarks>
        public bool AddServerAddresses(List<string> items, bool clearFirst = false)
        {
            if (_adminApi == null)
                return false;

            // Passing clearFirst as false appends the addresses to the existing ones, so adding an
            // address that is already present may create a duplicate.
            string itemdText = GetRequestFormatToSetServers(items, clearFirst);
            string unKn = string.Empty;

            // The reply lands in unKn and is used only for tracing.
            AdminStatus res = _adminApi.adminSet(itemdText, ref unKn);
            unKn = unKn.Trim();

            PrintState(res, unKn, string.Format("AddServerAddresses;ClearFirst={0}", clearFirst));

            return res == AdminStatus.StatusOk;
        }

        /// <summary>Load data for simple element: 'accesstoremote'</summary>
        /// <remarks>Calling this method adds some time to your application - therefore call it
        /// if required only e.g. when opening a manage page</remarks>
        public void LoadAccessToRemote()
        {
            this.ConfigurationDataSimple = null;
            this.ConfigurationDataSimpleText = string.Empty;

            if (_adminApi != null)
            {
                string requestClientStr = string.Empty;
                string comString = string.Empty;
                string requestAdminStr = @"<?xml version = ""1.0"" encoding=""UTF-8"" ?><admin>	<config>		<element name = ""accesstoremote""/>	</config></admin>";

                AdminStatus res = _adminApi.adminGet(comString, requestAdminStr, ref requestClientStr);
                requestClientStr = requestClientStr.Trim();

                PrintState(res, requestClientStr, "AdminAccessConfigurationData");

                if (res == AdminStatus.StatusOk)
                {
                    // deserialize configuration data
                    XmlSerializer serializer = XmlSerializer.FromTypes(new Type[] { typeof(ConfigAdminResponseSimple) })[0];
                    using (StringReader input = new StringReader(requestClientStr))
                        this.ConfigurationDataSimple = ((ConfigAdminResponseSimple)serializer.Deserialize(input));
                    this.ConfigurationDataSimpleText = requestClientStr;
                }
            }
        }

        #endregion

        #region common usage

        /// <summary>Returns the loaded configuration text.</summary>
        public override string ToString()
        {
            return this.ConfigurationDataText;
        }

        #endregion

        #endregion

        #region helper methods

        /// <summary>Create xml format for setting license service adresses</summary>
        /// <param name="itemsToSave">Items to be saved as license server addresses</param>
        /// <param name="clearFirst">True means that existing licence server addresses shall be removed</param>
        /// <returns>xml text</returns>
        private string GetRequestFormatToSetServers(List<string> itemsToSave, bool clearFirst)
        {
            // Sentinel will not work with xml version info -> <?xml version = ""1.0"" encoding=""UTF-8"" ?><admin>
            StringBuilder sb = new StringBuilder();
            // The root is config with no admin wrapper and no xml declaration, unlike the get
            // requests above.
            sb.Append("<config>");

            // The clear element must come before the new serveraddr elements so that they are not
            // removed along with the old ones.
            if (clearFirst)
                sb.Append("<serveraddrs_clear />");

            if (itemsToSave != null && itemsToSave.Count > 0)
            {
                // "1.2.3.4"
                // "192.168.5.6,24:ServerDoor"

                foreach (string item in itemsToSave)
                    sb.Append("<serveraddr>" + SecurityElement.Escape(item) + "</serveraddr>");

                // Written only when addresses are present. A clear-only request therefore carries
                // no writeconfig element.
                sb.Append("<writeconfig />");
            }

            sb.Append("</config>");

            return sb.ToString();
        }

        /// <summary>Gets field values by reading xmlText and searching for xml element names</summary>
        /// <param name="xmlText">text of xml file - start in root like &lt;admin_response&gt;</param>
        /// <param name="fieldNames">Array of names of xml elements</param>
        /// <returns>Dictionary containing for keys with fieldName - value is initial string containing '' if not found</returns>
        private Dictionary<string, string> GetFieldValues(string xmlText, string[] fieldNames)
        {
            // Each name is removed once it is found, so only the first matching element counts and
            // reading stops early once all names are found.
            List<string> pending = fieldNames.ToList();

            Dictionary<string, string> vals = new Dictionary<string, string>();

            using (var stringReader = new StringReader(xmlText))
            {
                using (XmlTextReader xmlReader = new XmlTextReader(stringReader))
                {
                    while (xmlReader.Read() && pending.Count > 0)
                    {
                        // check for element
                        if (xmlReader.IsStartElement())
                        {
                            // The comparison ignores case. SingleOrDefault throws if fieldNames
                            // holds two names that differ only in case.
                            string fieldName = pending.SingleOrDefault(x => string.Compare(xmlReader.Name, x, StringComparison.InvariantCultureIgnoreCase) == 0);

                            if (fieldName != null)
                            {
                                // ReadString moves the reader past the element's text, and a field
                                // with no text gives "".
                                vals.Add(fieldName, xmlReader.ReadString());
                                pending.Remove(fieldName);
                            }
                        }
                    }
                }
            }

            return vals;
        }

        /// <summary>Gets field value by reading xmlText and searching for xml element name</summary>
        /// <param name="xmlText">text of xml file - start in root like &lt;admin_response&gt;</param>
        /// <param name="fieldName">name of xml element</param>
        /// <returns>found value or string.Empty</returns>
        private string GetFieldValue(string xmlText, string fieldName)
        {
            string s = string.Empty;

            using (var stringReader = new StringReader(xmlText))
            {
                using (XmlTextReader xmlReader = new XmlTextReader(stringReader))
                {
                    // search for fixed element
                    while (xmlReader.Read())
                    {
                        // The comparison is case-sensitive and, unlike GetFieldValues, the loop
                        // does not stop, so the last matching element wins.
                        if (xmlReader.IsStartElement() && xmlReader.Name == fieldName)
                            s = xmlReader.ReadString();
                    }
                }
            }

            return s;
        }

        /// <summary>Write diagnostics trace</summary>
        /// <param name="status">This is the result of the last AdminApi handling <see cref="AdminStatus"/></param>
        /// <param name="info">Additional information, traced if not empty</param>
        private static void PrintState(AdminStatus status, string info, string section = "AdminAccessConfigurationData")
        {
            // For example, "GetServerAddresses [Result: StatusOk Statuscode: 0]" if StatusOk has
            // the value 0. An unlisted code leaves Result empty but still shows the number.
            string msg = string.Format("{0} [Result: {1} Statuscode: {2}]", section, GetErrorText(status), (int)status);
            TraceUtil.TraceIt(msg);
            // Empty replies are not traced, which keeps failed calls to a single trace line.
            if (!string.IsNullOrEmpty(info))
                TraceUtil.TraceIt(section + " [" + info + "]");
        }

        /// <summary>Gets error text for <see cref="AdminStatus"/> code</summary>
        /// <param name="status">Status code</param>
        /// <returns>Text explaining status code</returns>
        private static string GetErrorText(AdminStatus status)
        {
            switch (status)
            {
                case AdminStatus.StatusOk: return "StatusOk";
                case AdminStatus.InsufMem: return "InsufMem";
                case AdminStatus.InvalidContext: return "InvalidContext";
                case AdminStatus.LmNotFound: return "LmNotFound";
                case AdminStatus.LmTooOld: return "LmTooOld";
                case AdminStatus.BadParameters: return "BadParameters";
                case AdminStatus.LocalNetWorkError: return "LocalNetWorkError";
                case AdminStatus.CannotReadFile: return "CannotReadFile";
                case AdminStatus.ScopeError: return "ScopeError";
                case AdminStatus.PasswordRequired: return "PasswordRequired";
                case AdminStatus.CannotSetPassword: return "CannotSetPassword";
                case AdminStatus.UpdateError: return "UpdateError";
                case AdminStatus.LocalOnly: return "LocalOnly";
                case AdminStatus.BadValue: return "BadValue";
                case AdminStatus.ReadOnly: return "ReadOnly";
                case AdminStatus.ElementUndefined: return "ElementUndefined";
                case AdminStatus.InvalidPointer: return "InvalidPointer";
                case AdminStatus.NoIntegratedLm: return "NoIntegratedLm";
                case AdminStatus.ResultTooBig: return "ResultTooBig";
                case AdminStatus.ScopeResultsEmpty: return "ScopeResultsEmpty";
                case AdminStatus.InvalidVendorCode: return "InvalidVendorCode";
                case AdminStatus.UnknownVendorCode: return "UnknownVendorCode";
                case AdminStatus.DotNetDllBroken: return "DotNetDllBroken";
                case AdminStatus.ConnectMissing: return "ConnectMissing";

                // Unmapped codes give an empty string rather than an exception.
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
