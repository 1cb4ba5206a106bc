// Stand-in for the Sentinel LDK runtime's local licence manager (Aladdin.HASP, not served): the
// licence manager of this host, holding an empty key store. It answers queries with this host's
// name, address and fingerprint; it holds no key, product, feature or session.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Aladdin.HASP
{
    internal static class LocalLicenseManager
    {
        internal const string FingerprintType = "SL-AdminMode";
        private const string Declaration = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>";
        private static readonly byte[] HostHash = ComputeHostHash();

        internal static string Fingerprint => Convert.ToBase64String(HostHash);

        internal static string Id => BitConverter.ToUInt64(HostHash, 0).ToString();

        /// <summary>This host's fingerprint: a hash of the machine id and the machine name.</summary>
        private static byte[] ComputeHostHash()
        {
            var machineId = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : string.Empty;
            return SHA256.HashData(Encoding.UTF8.GetBytes(machineId + "|" + Environment.MachineName));
        }

        internal static bool IsThisHost(string host)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                return true;
            }

            host = host.Trim();
            if (IPAddress.TryParse(host, out var address))
            {
                return IPAddress.IsLoopback(address);
            }

            return string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(host, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase);
        }

        internal static bool TryParse(string xml, out XElement root)
        {
            root = null;
            try
            {
                root = XElement.Parse(xml);
                return true;
            }
            catch (Exception e) when (e is XmlException || e is ArgumentNullException)
            {
                return false;
            }
        }

        /// <summary>
        /// The scope reaches this host's licence manager unless it names licence managers and none
        /// of them is this host.
        /// </summary>
        internal static bool ScopeReachesThisHost(XElement scope)
        {
            var managers = scope.DescendantsAndSelf("license_manager").ToList();
            return !managers.Any() || managers.Any(m =>
                IsThisHost((string)m.Attribute("hostname")) && IsThisHost((string)m.Attribute("ip")));
        }

        internal static bool ScopeNamesKey(XElement scope)
        {
            return scope.Descendants("hasp").Any(h => h.Attribute("id") != null);
        }

        internal static HaspStatus GetInfo(XElement scope, XElement format, ref string info)
        {
            var reachesThisHost = ScopeReachesThisHost(scope);
            switch ((string)format.Attribute("format"))
            {
                case null:
                    var root = new XElement((string)format.Attribute("root") ?? "hasp_info");
                    if (reachesThisHost)
                    {
                        // Only the licence manager entries are filled: the key store is empty, so
                        // the hasp, product, feature and session entries of the format match nothing.
                        foreach (var entry in format.Elements("license_manager"))
                        {
                            root.Add(Fill(new XElement("license_manager"), entry));
                        }
                    }
                    info = Declaration + root.ToString(SaveOptions.DisableFormatting);
                    return HaspStatus.StatusOk;
                case "host_fingerprint":
                    if (!reachesThisHost)
                    {
                        return HaspStatus.RemoteCommErr;
                    }
                    info = Declaration + new XElement("hasp_info",
                        new XElement("host_fingerprint", new XAttribute("type", FingerprintType),
                            new XAttribute("crc", Crc32(HostHash)), Fingerprint))
                        .ToString(SaveOptions.DisableFormatting);
                    return HaspStatus.StatusOk;
                case "updateinfo":
                    // An update information (C2V) is made of a key, and there is none.
                    return ScopeNamesKey(scope) ? HaspStatus.KeyIdNotFound : HaspStatus.HaspNotFound;
                default:
                    return HaspStatus.InvalidParameter;
            }
        }

        /// <summary>Writes the attributes and elements that a format entry asks of the licence manager.</summary>
        private static XElement Fill(XElement target, XElement formatEntry)
        {
            foreach (var item in formatEntry.Elements())
            {
                var value = Value((string)item.Attribute("name"));
                if (value == null)
                {
                    continue;
                }
                if (item.Name == "attribute")
                {
                    target.SetAttributeValue((string)item.Attribute("name"), value);
                }
                else if (item.Name == "element")
                {
                    target.Add(new XElement((string)item.Attribute("name"), value));
                }
            }
            return target;
        }

        private static string Value(string name)
        {
            switch (name)
            {
                case "ip": return IPAddress.Loopback.ToString();
                case "hostname": return Environment.MachineName;
                case "version": return typeof(LocalLicenseManager).Assembly.GetName().Version.ToString();
                case "id": return Id;
                case "time": return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                case "host_fingerprint": return Fingerprint;
                case "is_embedded_lm": return "0";
                default: return null;
            }
        }

        private static uint Crc32(byte[] data)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in data)
            {
                crc ^= b;
                for (var i = 0; i < 8; i++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
                }
            }
            return ~crc;
        }
    }
}
