using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Corresponds to a xml 'feature' tag.
    /// </summary>
    [XmlRoot("feature")]
    public class XmlFeature
    {
        /// <summary>
        /// The feature Id.
        /// </summary>
        [XmlAttribute("id")]
        public int Id { get; set; }

        /// <summary>
        /// The name of the feature.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// True if the feature is locked. A locked feature means either a perpetual license or a locked trial.
        /// </summary>
        [XmlAttribute("locked")]
        public bool Locked { get; set; }

        /// <summary>
        /// True if the feature expired already.
        /// Only <see cref="LicenseType.Trial"/> licenses can expire.
        /// </summary>
        [XmlAttribute("expired")]
        public bool Expired { get; set; }

        /// <summary>
        /// True if the feature is disabled.
        /// </summary>
        [XmlAttribute("disabled")]
        public bool Disabled { get; set; }

        /// <summary>
        /// True if a <see cref="LicenseFeature"/> can be executed. 
        /// A <see cref="LicenseFeature"/> can be executed if its locked or it's a not expired <see cref="LicenseType.Perpetual"/>.
        /// </summary>
        [XmlAttribute("usable")]
        public bool Usable { get; set; }

        /// <summary>
        /// The type of the features license.
        /// </summary>
        [XmlAttribute("license_type")]
        public string LicenseType { get; set; }

        /// <summary>
        /// Gives the start time if the feature is a trial license. If it's a perpetual then 0.
        /// </summary>
        [XmlAttribute("time_start")]
        public string TimeStart { get; set; }

        /// <summary>
        /// Gives the total duration if the feature is a trial license. If it's a perpetual then 0.
        /// </summary>
        [XmlAttribute("total_time")]
        public string TotalTime { get; set; }

        /// <summary>
        /// The expiration time of the license. If it's a perpetual then 0.
        /// </summary>
        [XmlAttribute("exp_date")]
        public string ExpirationTime { get; set; }

        /// <summary>
        /// True if this feature is detachable.
        /// </summary>
        [XmlAttribute("detachable")]
        public bool IsDetachable { get; set; }

        /// <summary>
        /// True if virtual machine settings are enabled.
        /// </summary>
        [XmlAttribute("vmenabled")]
        public bool VmEnabled { get; set; }

        /// <summary>
        /// The seat (host) which holds this feature.
        /// </summary>
        [XmlAttribute("seats")]
        public string Seats { get; set; }

        /// <summary>
        /// The amount of seats.
        /// </summary>
        [XmlAttribute("count")]
        public string SeatCount { get; set; }

        /// <summary>
        /// Gives some debug information about the availablility of this feature.
        /// </summary>
        [XmlAttribute("export")]
        public string Export { get; set; }

        /// <summary>
        /// The amount of simultaneous <see cref="Velnonor.Licensing.Models.Client"/>s.
        /// </summary>
        [XmlAttribute("logincount")]
        public int LoginCount { get; set; }

        /// <summary>
        /// the maximum amount of simultaneous <see cref="Velnonor.Licensing.Models.Client"/>s.
        /// </summary>
        [XmlAttribute("loginlimit")]
        public int LoginLimit { get; set; }

        /// <summary>
        /// The logged in <see cref="Velnonor.Licensing.Models.Client"/>s of this feature.
        /// </summary>
        [XmlElement("session")]
        public List<XmlSession> Sessions { get; set; } = new List<XmlSession>();

        /// <summary>
        /// Gives the amount of sessions.
        /// </summary>
        [XmlIgnore]
        public int SessionCount => Sessions.Count;
    }
}
