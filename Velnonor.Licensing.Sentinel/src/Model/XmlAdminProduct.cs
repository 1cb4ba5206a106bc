using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// XSD Administration product data.
    /// </summary>
    [XmlRoot(ElementName = "product")]
    public class XmlAdminProduct
    {
        /// <summary>
        /// Product Id.
        /// </summary>
        [XmlElement(ElementName = "productid")]
        public int ProductId { get; set; }

        /// <summary>
        /// Product name.
        /// </summary>
        [XmlElement(ElementName = "productname")]
        public string ProductName { get; set; }

        /// <summary>
        /// True if the product is local.
        /// </summary>
        [XmlElement(ElementName = "islocal")]
        public bool IsLocal { get; set; }

        /// <summary>
        /// The vendor Id.
        /// </summary>
        [XmlElement(ElementName = "vendorid")]
        public int VendorId { get; set; }

        /// <summary>
        /// The vendor name.
        /// </summary>
        [XmlElement(ElementName = "vendorname")]
        public string VendorName { get; set; }

        /// <summary>
        /// The hasp name.
        /// </summary>
        [XmlElement(ElementName = "haspname")]
        public string HaspName { get; set; }

        /// <summary>
        /// Hasp Id.
        /// </summary>
        [XmlElement(ElementName = "haspid")]
        public string HaspId { get; set; }

        /// <summary>
        /// The member product Id.
        /// </summary>
        [XmlElement(ElementName = "parentid")]
        public string ParentId { get; set; }

        /// <summary>
        /// The commuter flag.
        /// </summary>
        [XmlElement(ElementName = "iscommuter")]
        public bool IsCommuter { get; set; }

        /// <summary>
        /// Number of seats free.
        /// </summary>
        [XmlElement(ElementName = "seatsfree")]
        public int SeatsFree { get; set; }

        /// <summary>
        /// True if the seats are detachable.
        /// </summary>
        [XmlElement(ElementName = "detachable")]
        public bool Detachable { get; set; }

        /// <summary>
        /// Number of days a seat is detachable.
        /// </summary>
        [XmlElement(ElementName = "detachmaxdays")]
        public int DetachMaxDays { get; set; }

        /// <summary>
        /// Number of seats detached.
        /// </summary>
        [XmlElement(ElementName = "detachedcount")]
        public int DetachedCount { get; set; }

        /// <summary>
        /// Number of seats reserved.
        /// </summary>
        [XmlElement(ElementName = "reservedseats")]
        public int ReservedSeats { get; set; }

        /// <summary>
        /// Percentage of seats reserved.
        /// </summary>
        [XmlElement(ElementName = "reservedpercent")]
        public int ReservedPercent { get; set; }
    }
}
