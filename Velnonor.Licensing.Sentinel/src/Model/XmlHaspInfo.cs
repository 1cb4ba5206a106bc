using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Corresponds to a Xml 'hasp_info' tag.
    /// </summary>
    [XmlRoot("hasp_info")]
    public class XmlHaspInfo : ICloneable
    {
        /// <summary>
        /// The seat. Corresponds to a Xml 'license_manager' tag.
        /// </summary>
        [XmlElement("license_manager")]
        public List<XmlHost> Hosts { get; set; } = new List<XmlHost>();

        /// <summary>
        /// The fingerprints. Corresponds to a Xml 'host_fingerprint' tag.
        /// </summary>
        [XmlElement("host_fingerprint")]
        public List<XmlHostFingerprint> Fingerprints { get; set; } = new List<XmlHostFingerprint>();

        /// <summary>
        /// A deep copy, made by writing this info to XML and reading it back.
        /// </summary>
        public object Clone()
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(XmlHaspInfo)).Serialize(writer, this);
                return XmlUtil.Deserialize<XmlHaspInfo>(writer.ToString());
            }
        }

        /// <summary>
        /// Removes the products that the other info holds, matched by key id and product id.
        /// Empty keys and hosts are left for CleanEmptyHosts.
        /// </summary>
        public void Remove(XmlHaspInfo other)
        {
            var toRemove = other.Hosts.SelectMany(host => host.HostKeys)
                .SelectMany(hostKey => hostKey.Product, (hostKey, product) => new { KeyId = hostKey.Id, ProductId = product.Id })
                .ToList();
            foreach (var hostKey in Hosts.SelectMany(host => host.HostKeys))
            {
                hostKey.Product.RemoveAll(product => toRemove.Any(r => r.KeyId == hostKey.Id && r.ProductId == product.Id));
            }
        }

        /// <summary>
        /// Ids of the keys that hold no product.
        /// </summary>
        public IEnumerable<string> EmptyHaspKeys()
        {
            return Hosts.SelectMany(host => host.HostKeys).Where(hostKey => !hostKey.Product.Any()).Select(hostKey => hostKey.Id);
        }

        public IEnumerable<string> HaspKeys()
        {
            return Hosts.SelectMany(host => host.HostKeys).Select(hostKey => hostKey.Id);
        }
    }
}
