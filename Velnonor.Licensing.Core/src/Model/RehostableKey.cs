/*
 * Identifies a rehostable key by host name, IP address, key id and a products string. Only
 * IpAddress can change after construction.
 */
namespace Velnonor.Licensing.Core.Model
{
    public class RehostableKey
    {
        public RehostableKey(string hostName, string ipAddress, string keyId, string products)
        {
            HostName = hostName;
            IpAddress = ipAddress;
            KeyId = keyId;
            Products = products;
        }

        public string HostName { get; }
        public string IpAddress { get; set; }

        public string KeyId { get; }

        public string Products { get; }
    }
}
