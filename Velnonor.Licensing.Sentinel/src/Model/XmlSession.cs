using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Corresponds to xml 'session' tag.
    /// </summary>
    [XmlRoot("session")]
    public class XmlSession
    {
        /// <summary>
        /// The name of the login <see cref="Velnonor.Licensing.Models.Client"/>.
        /// </summary>
        [XmlAttribute("hostname")]
        public string HostName
        {
            // Null when the hostname attribute is absent from the session element.
            get;
            set;
        }
    }
}
