using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Corresponds to a Xml 'license_manager' tag.
    /// </summary>
    [XmlRoot("license_manager")]
    public class XmlHost
    {
        /// <summary>
        /// All hasp keys of this host. Each key corresponds to a Xml 'hasp' tag.
        /// </summary>
        [XmlElement("hasp")]
        public List<XmlHostKey> HostKeys { get; set; } = new List<XmlHostKey>();

        /// <summary>
        /// The IP-address of the host.
        /// </summary>
        [XmlAttribute("ip")]
        public string IpAddress { get; set; }

        /// <summary>
        /// The name of the host.
        /// </summary>
        [XmlAttribute("hostname")]
        public string HostName { get; set; }

        /// <summary>
        /// Gives whether the license manager is embedded.
        /// </summary>
        [XmlAttribute("is_embedded_lm")]
        public string IsEmbeddedLm { get; set; }
    }
}
