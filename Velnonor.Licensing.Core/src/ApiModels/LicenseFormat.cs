/*
 * XML-serializable description of a licensed product, nested as product, then features, then
 * license properties, then concurrency. Every leaf value is kept as a string, so counts, dates and
 * yes/no flags are not parsed or checked here, and callers must convert them. When XmlSerializer
 * reads a document with a nested element missing, the matching reference property stays null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Core.ApiModels
{
    [XmlRoot(ElementName = "product")]
    public class Product
    {
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "clone_protection")]
        public string CloneProtection { get; set; }
        [XmlElement(ElementName = "fingerprint_change")]
        public string FingerprintChange { get; set; }
        /// <summary>
        /// Each feature is written as its own sibling feature element under product, not inside a
        /// wrapper element.
        /// </summary>
        [XmlElement(ElementName = "feature")]
        public List<Feature> Feature { get; set; }
    }

    [XmlRoot(ElementName = "feature")]
    public class Feature
    {
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }
        [XmlElement(ElementName = "name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "license_properties")]
        public LicenseProperties LicenseProperties { get; set; }
        /// <summary>
        /// Stored as raw text, like the other counts, so a non-numeric value only fails when a
        /// caller converts it.
        /// </summary>
        [XmlElement(ElementName = "detach_license_count")]
        public string DetachLicenseCount{ get; set; }
        [XmlElement(ElementName = "locked")]
        public string Locked { get; set; }
    }

    [XmlRoot(ElementName = "license_properties")]
    public class LicenseProperties
    {
        /// <summary>
        /// DaysToExpiration and UsageEndDate are independent strings; nothing here makes them agree
        /// or enforces a date format.
        /// </summary>
        [XmlElement(ElementName = "days_to_expiration")]
        public string DaysToExpiration { get; set; }
        [XmlElement(ElementName = "usage_end_date")]
        public string UsageEndDate { get; set; }
        /// <summary>
        /// Concurrency groups the count and its criteria with the network and detach flags; it is
        /// null when the element is absent.
        /// </summary>
        [XmlElement(ElementName = "concurrency")]
        public Concurrency Concurrency { get; set; }
        [XmlElement(ElementName = "remote_desktop_access")]
        public string RemoteDesktopAccess { get; set; }
        [XmlElement(ElementName = "virtual_machine_access")]
        public string VirtualMachineAccess { get; set; }
        [XmlElement(ElementName = "perpetual")]
        public string Perpetual { get; set; }
    }

    [XmlRoot(ElementName = "concurrency")]
    public class Concurrency
    {
        [XmlElement(ElementName = "count")]
        public string Count { get; set; }
        [XmlElement(ElementName = "count_criteria")]
        public string CountCriteria { get; set; }
        [XmlElement(ElementName = "network_access")]
        public string NetworkAccess { get; set; }
        [XmlElement(ElementName = "detachable")]
        public string Detachable { get; set; }
    }
}
