using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// XSD data for Administration status data.
    /// </summary>
    [XmlRoot(ElementName = "admin_status")]
    public class XmlAdminStatus
    {
        /// <summary>
        /// Error code result.
        /// </summary>
        [XmlElement(ElementName = "code")]
        public int Code { get; set; }

        /// <summary>
        /// Error text reult.
        /// </summary>
        [XmlElement(ElementName = "text")]
        public string Text { get; set; }
    }
}
