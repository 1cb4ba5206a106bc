using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Corresponds to a Xml 'hasp_info' tag.
    /// </summary>
    [XmlRoot("hasp_info")]
    public class XmlHaspInfo
    {
        /// <summary>
        /// The seat. Corresponds to a Xml 'license_manager' tag.
        /// </summary>
        [XmlElement("license_manager")]
        public List<XmlHost> Hosts { get; set; }

        /// <summary>
        /// The fingerprints. Corresponds to a Xml 'host_fingerprint' tag.
        /// </summary>
        [XmlElement("host_fingerprint")]
        public List<XmlHostFingerprint> Fingerprints { get; set; }
    }
}
