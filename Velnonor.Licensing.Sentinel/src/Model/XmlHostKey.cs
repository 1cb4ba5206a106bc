using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Corresponds to a Xml 'hasp' tag.
    /// </summary>
    [XmlRoot("hasp")]
    public class XmlHostKey
    {
        /// <summary>
        /// The products of this hasp.
        /// </summary>
        [XmlElement("product")]
        public List<XmlProduct> Product { get; set; } = new List<XmlProduct>();

        /// <summary>
        /// Unique id for this hasp.
        /// </summary>
        [XmlAttribute("id")]
        public string Id { get; set; }

        /// <summary>
        /// Hasp type (HASP4, HASP-HL, etc.)
        /// </summary>
        [XmlAttribute("type")]
        public string Type { get; set; }

        /// <summary>
        /// Configuration id's related to this hasp. The actual features for the hasp are stored in here.
        /// </summary>
        [XmlAttribute("configuration")]
        public string Configuration { get; set; }

        /// <summary>
        /// Internal key model name.
        /// </summary>
        [XmlAttribute("key_model")]
        public string KeyModel { get; set; }

        /// <summary>
        /// If true, the hasp can be rehosted with OPM/TPM.
        /// </summary>
        [XmlAttribute("rehost_enduser_managed")]
        public bool IsRehostable { get; set; }

        /// <summary>
        /// The corresponding vendor.
        /// </summary>
        [XmlElement("vendor")]
        public XmlVendor Vendor { get; set; }

        /// <summary>
        /// The host of this hasp.
        /// </summary>
        [XmlElement("hostname")]
        public XmlHost Host { get; set; }
    }
}
