using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Root element for Administration API data.
    /// </summary>
    [XmlRoot(ElementName = "admin_response")]
    public class XmlAdminResponse
    {
        /// <summary>
        /// Administration config data.
        /// </summary>
        [XmlElement(ElementName = "config")]
        public XmlAdminConfig Config { get; set; }

        /// <summary>
        /// Administration product data.
        /// </summary>
        [XmlElement(ElementName = "product")]
        public List<XmlAdminProduct> Products { get; set; } = new List<XmlAdminProduct>();

        /// <summary>
        /// Administration status.
        /// </summary>
        [XmlElement(ElementName = "admin_status")]
        public XmlAdminStatus Status { get; set; }

        /// <summary>
        /// Administration session data.
        /// </summary>
        [XmlElement(ElementName = "session")]
        public List<XmlAdminSessions> Sessions { get; set; } = new List<XmlAdminSessions>();

        /// <summary>
        /// Administration feature data.
        /// </summary>
        [XmlElement(ElementName = "feature")]
        public List<XmlAdminFeature> Features { get; set; } = new List<XmlAdminFeature>();
    }
}
