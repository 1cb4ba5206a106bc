using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Corresponds to the xml 'product' tag.
    /// </summary>
    [XmlRoot("product")]
    public class XmlProduct
    {
        /// <summary>
        /// All features provided by this product.
        /// </summary>
        [XmlElement("feature")]
        public List<XmlFeature> Features { get; set; }

        /// <summary>
        /// The product identification.
        /// </summary>
        [XmlAttribute("id")]
        public int Id { get; set; }

        /// <summary>
        /// The product name.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gives whether features of this product are detachable.
        /// </summary>
        [XmlAttribute("detachable")]
        public bool IsDetachable { get; set; }
    }
}
