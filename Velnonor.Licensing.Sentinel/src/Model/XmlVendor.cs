using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// XSD 'vendor'.
    /// </summary>
    [XmlRoot(ElementName = "vendor")]
    public class XmlVendor
    {
        /// <summary>
        /// The vendor Id.
        /// </summary>
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }
    }
}
