/*
 * Holds the admin_status part of an admin response, with code and text kept exactly as received,
 * as strings.
 */
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Admin
{
    [XmlRoot(ElementName = "admin_status")]
    public class ConfigAdminStatus
    {
        [XmlElement(ElementName = "code")]
        public string Code { get; set; }

        [XmlElement(ElementName = "text")]
        public string Text { get; set; }
    }
}
