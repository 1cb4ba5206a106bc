using System;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// XSD 'host_fingerprint'.
    /// </summary>
    [XmlRoot(ElementName = "host_fingerprint")]
    public class XmlHostFingerprint: ICloneable
    {
        /// <summary>
        /// Actual fingerprint value.
        /// </summary>
        [XmlText]
        public string Fingerprint { get; set; }

        /// <summary>
        /// Fingerprint type.
        /// </summary>
        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Fingerprint CRC.
        /// </summary>
        [XmlAttribute(AttributeName = "crc")]
        public string Crc { get; set; }

        /// <summary>
        /// Fingerprint vendor Id.
        /// </summary>
        [XmlAttribute(AttributeName = "vendorid")]
        public string VendorId { get; set; }

        /// <summary>
        /// Implementation of <see cref="ICloneable"/> to allow Array.Copy.
        /// </summary>
        public object Clone()
        {
            // All members are strings, which are immutable, so this memberwise copy is fully
            // independent of the source.
            return new XmlHostFingerprint
            {
                Fingerprint = Fingerprint,
                Type = Type,
                Crc = Crc,
                VendorId = VendorId
            };
        }
    }
}
