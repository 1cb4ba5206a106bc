/*
 * XML-serializable shapes for a key and its vendor. XmlSerializer matches on the ElementName
 * values, so renaming a C# property leaves the XML format unchanged, while editing an ElementName
 * stops existing documents from filling that property.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Core.ApiModels
{
    [XmlRoot(ElementName = "key")]
    public class Key
    {
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }

        [XmlElement(ElementName = "type")]
        public string Type { get; set; }

        [XmlElement(ElementName = "update_counter")]
        public string UpdateCounter { get; set; }

        [XmlElement(ElementName = "vendor")]
        public Vendor Vendor { get; set; }

        [XmlElement(ElementName = "configuration_info")]
        public ConfigurationInfo ConfigurationInfo { get; set; }

        [XmlElement(ElementName = "clone_detected")]
        public string CloneDetected { get; set; }

        /// <summary>
        /// As an XmlElement on a List, each repeated product element becomes one list entry, with
        /// no wrapping element around them.
        /// </summary>
        [XmlElement(ElementName = "product")]
        public List<Product> Product { get; set; }

       
    }

    [XmlRoot(ElementName = "vendor")]
    public class Vendor
    {
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }

        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

     
    }
}
