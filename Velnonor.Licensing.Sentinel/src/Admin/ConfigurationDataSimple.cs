/*
 * Config mapping holding only accesstoremote, matching the single element LoadAccessToRemote
 * requests.
 */
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Admin
{
    [XmlRoot(ElementName = "config")]
    public class ConfigurationDataSimple
    {
        [XmlElement(ElementName = "accesstoremote")]
        public bool AccessToRemote { get; set; }
    }
}
