using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velnonor.Licensing.Models;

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
        public List<XmlFeature> Features { get; set; } = new List<XmlFeature>();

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

        /// <summary>
        /// True when every given feature, by its id range, has a usable feature in this product.
        /// </summary>
        public bool ContainsStartedFeaturesRng(List<LicenseFeature> features)
        {
            return features.All(licenseFeature => Features.Any(feature =>
                feature.Usable && feature.Id >= licenseFeature.MinId && feature.Id <= licenseFeature.MaxId));
        }

        public bool ContainsStartedFeatures(List<int> featureIds)
        {
            return featureIds.All(id => Features.Any(feature => feature.Usable && feature.Id == id));
        }

        /// <summary>
        /// True when the product is locked (it holds a locked feature) exactly when a locked one is asked for.
        /// </summary>
        public bool LockedStateIsValid(bool isLocked)
        {
            return Features.Any(feature => feature.Locked) == isLocked;
        }
    }
}
