/*
 * A lighter admin_response mapping used by LoadAccessToRemote, whose request asks only for the
 * accesstoremote config element.
 */
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Admin
{
    [XmlRoot(ElementName = "admin_response")]
    public class ConfigAdminResponseSimple
    {
        [XmlElement(ElementName = "config")]
        public ConfigurationDataSimple ConfigData { get; set; }

        [XmlElement(ElementName = "admin_status")]
        public ConfigAdminStatus ConfigAdminStatus { get; set; }
    }
}
