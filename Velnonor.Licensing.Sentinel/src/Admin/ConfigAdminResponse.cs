/*
 * Models the admin_response root that LoadConfigurationData and GetServerAddresses deserialize
 * from the trimmed adminGet reply text.
 */
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Admin
{
    [XmlRoot(ElementName = "admin_response")]
    public class ConfigAdminResponse
    {
        [XmlElement(ElementName = "config")]
        public ConfigurationData ConfigData { get; set; }

        [XmlElement(ElementName = "admin_status")]
        public ConfigAdminStatus ConfigAdminStatus { get; set; }
    }
}
