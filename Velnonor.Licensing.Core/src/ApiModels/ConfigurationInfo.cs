/*
 * XML-serializable model of a device configuration report, holding a fingerprint and two version
 * strings. The XmlRoot and XmlElement attributes fix the snake_case element names that
 * XmlSerializer reads and writes, so renaming a property leaves the XML unchanged. The fingerprint
 * pairs a system fingerprint with a reference fingerprint. Each carries raw data and name/value
 * criteria.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Core.ApiModels
{
    [XmlRoot(ElementName = "configuration_info")]
    public class ConfigurationInfo
    {
        [XmlElement(ElementName = "fingerprint")]
        public Fingerprint Fingerprint { get; set; }
        [XmlElement(ElementName = "fridge_version")]
        public string FridgeVersion { get; set; }
        [XmlElement(ElementName = "vlib_version")]
        public string VlibVersion { get; set; }
    }

    [XmlRoot(ElementName = "fingerprint")]
    public class Fingerprint
    {
        [XmlElement(ElementName = "system_fingerprint")]
        public SystemFingerprint SystemFingerprint { get; set; }
        [XmlElement(ElementName = "reference_fingerprint")]
        public ReferenceFingerprint ReferenceFingerprint { get; set; }
    }

    [XmlRoot(ElementName = "reference_fingerprint")]
    public class ReferenceFingerprint
    {
        [XmlElement(ElementName = "raw_data")]
        public string RawData { get; set; }
        /// <summary>
        /// An XmlElement attribute on a list gives repeated sibling criteria elements directly
        /// under reference_fingerprint, with no wrapping list element.
        /// </summary>
        [XmlElement(ElementName = "criteria")]
        public List<Criteria> Criteria { get; set; }
    }

    [XmlRoot(ElementName = "fingerprint_info")]
    public class FingerprintInfo
    {
        [XmlElement(ElementName = "criteria")]
        public List<Criteria> Criteria { get; set; }
    }

    [XmlRoot(ElementName = "criteria")]
    public class Criteria
    {
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "value")]
        public string Value { get; set; }
    }

    [XmlRoot(ElementName = "system_fingerprint")]
    public class SystemFingerprint
    {
        [XmlElement(ElementName = "raw_data")]
        public string RawData { get; set; }
        /// <summary>
        /// Here the criteria sit one level deeper, inside fingerprint_info, unlike the reference
        /// fingerprint, which holds them directly.
        /// </summary>
        [XmlElement(ElementName = "fingerprint_info")]
        public FingerprintInfo FingerprintInfo { get; set; }
    }
}
