// Stand-in for the Sentinel Admin API (SafeNet.Sentinel, not served). It connects only to the
// licence manager of this host (port 1947), reads and changes that licence manager's configuration
// (see LicenseManagerConfiguration), and answers its key, product, feature and session queries
// with empty lists: the licence manager holds no keys. No other host is ever contacted.
using System;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace SafeNet.Sentinel
{
    public class AdminApi
    {
        private const ushort LicenseManagerPort = 1947;
        private static readonly string[] KeyQueries = { "hasp", "product", "feature", "session" };

        private readonly string _host;
        private readonly ushort _port;
        private readonly string _password;
        private bool _connected;

        public AdminApi() : this("localhost", LicenseManagerPort, string.Empty)
        {
        }

        public AdminApi(string host, ushort port, string pwd)
        {
            _host = host;
            _port = port;
            _password = pwd;
        }

        public AdminStatus connect()
        {
            return connect(_host, _port, _password);
        }

        /// <summary>The licence manager of this host has no admin password, so any password is taken.</summary>
        public AdminStatus connect(string host, ushort port, string pwd)
        {
            _connected = IsThisHost(host) && port == LicenseManagerPort;
            if (!_connected)
            {
                return AdminStatus.LmNotFound;
            }
            LicenseManagerConfiguration.Refresh();
            return AdminStatus.StatusOk;
        }

        public AdminStatus adminGet(string scope, string format, ref string result)
        {
            var status = Get(scope, format, out var response);
            result = Respond(response, status);
            return status;
        }

        public AdminStatus adminSet(string action, ref string result)
        {
            var status = !_connected ? AdminStatus.ConnectMissing
                : !TryParse(action, out var actionXml) ? AdminStatus.BadParameters
                : LicenseManagerConfiguration.Change(actionXml);
            result = Respond(new XElement("admin_response"), status);
            return status;
        }

        private AdminStatus Get(string scope, string format, out XElement response)
        {
            response = new XElement("admin_response");
            if (!_connected)
            {
                return AdminStatus.ConnectMissing;
            }
            if (!string.IsNullOrWhiteSpace(scope) && !TryParse(scope, out _))
            {
                return AdminStatus.ScopeError;
            }
            if (!TryParse(format, out var formatXml) || formatXml.Name != "admin")
            {
                return AdminStatus.BadParameters;
            }
            foreach (var query in formatXml.Elements())
            {
                if (query.Name == "config")
                {
                    var names = query.Elements("element").Select(e => (string)e.Attribute("name"));
                    var status = LicenseManagerConfiguration.Read(names, out var config);
                    if (status != AdminStatus.StatusOk)
                    {
                        return status;
                    }
                    response.Add(config);
                }
                else if (!KeyQueries.Contains(query.Name.LocalName))
                {
                    return AdminStatus.ElementUndefined;
                }
                // Key, product, feature and session queries add nothing: the store holds no keys.
            }
            return AdminStatus.StatusOk;
        }

        private static string Respond(XElement response, AdminStatus status)
        {
            response.Add(new XElement("admin_status",
                new XElement("code", (int)status), new XElement("text", status.ToString())));
            return "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" + response.ToString(SaveOptions.DisableFormatting);
        }

        private static bool TryParse(string xml, out XElement element)
        {
            element = null;
            try
            {
                element = XElement.Parse(xml);
                return true;
            }
            catch (Exception e) when (e is XmlException || e is ArgumentNullException)
            {
                return false;
            }
        }

        private static bool IsThisHost(string host)
        {
            if (IPAddress.TryParse(host ?? string.Empty, out var address))
            {
                return IPAddress.IsLoopback(address);
            }
            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(host, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
