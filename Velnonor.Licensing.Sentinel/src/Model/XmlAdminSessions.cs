using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// XSD data for Administration session data.
    /// </summary>
    [XmlRoot(ElementName = "admin_response")]
    public class XmlAdminSessions
    {
        /// <summary>
        /// Session index.
        /// </summary>
        [XmlElement(ElementName = "index")]
        public string Index { get; set; }

        /// <summary>
        /// Session Id.
        /// </summary>
        [XmlElement(ElementName = "sessionid")]
        public string sessionid { get; set; }

        /// <summary>
        /// Session account Id.
        /// </summary>
        [XmlElement(ElementName = "sessionaccid")]
        public string Sessionaccid { get; set; }

        /// <summary>
        /// The vendor Id.
        /// </summary>
        [XmlElement(ElementName = "vendorid")]
        public int Vendorid { get; set; }

        /// <summary>
        /// Hasp Id.
        /// </summary>
        [XmlElement(ElementName = "haspid")]
        public string Haspid { get; set; }

        /// <summary>
        /// Product Id.
        /// </summary>
        [XmlElement(ElementName = "productid")]
        public string Productid { get; set; }

        /// <summary>
        /// Product name.
        /// </summary>
        [XmlElement(ElementName = "productname")]
        public string Productname { get; set; }

        /// <summary>
        /// Feature Id.
        /// </summary>
        [XmlElement(ElementName = "featureid")]
        public int Featureid { get; set; }

        /// <summary>
        /// The feature name.
        /// </summary>
        [XmlElement(ElementName = "featurename")]
        public string Featurename { get; set; }

        /// <summary>
        /// Client type.
        /// </summary>
        [XmlElement(ElementName = "client")]
        public string Client { get; set; }

        /// <summary>
        /// Username which logged in.
        /// </summary>
        [XmlElement(ElementName = "user")]
        public string User { get; set; }

        /// <summary>
        /// Screen dimension of login client.
        /// </summary>
        [XmlElement(ElementName = "screen")]
        public string Screen { get; set; }

        /// <summary>
        /// Login client machine.
        /// </summary>
        [XmlElement(ElementName = "machine")]
        public string Machine { get; set; }

        /// <summary>
        /// Number of network seats consumed.
        /// </summary>
        [XmlElement(ElementName = "network_seats_consumed")]
        public int Network_seats_consumed { get; set; }

        /// <summary>
        /// Time of login.
        /// </summary>
        [XmlElement(ElementName = "logintime")]
        public string logintime { get; set; }
    }
}
