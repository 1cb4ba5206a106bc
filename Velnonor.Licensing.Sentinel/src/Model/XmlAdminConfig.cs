using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// XSD Administration config data.
    /// </summary>
    [XmlRoot(ElementName = "config")]
    public class XmlAdminConfig
    {
        /// <summary>
        /// Hasp friendly name.
        /// </summary>
        [XmlElement(ElementName = "friendlyname")]
        public string Name { get; set; }

        /// <summary>
        /// Number of days a session is detached.
        /// </summary>
        [XmlElement(ElementName = "detachmaxdays")]
        public int DetachMaxDays { get; set; }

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

        /// <summary>
        /// Enable session detachment.
        /// </summary>
        [XmlElement(ElementName = "enabledetach")]
        public bool DetachEnabled { get; set; }

        /// <summary>
        /// Allow access from remote clients.
        /// </summary>
        [XmlElement(ElementName = "accesstoremote")]
        public bool AccessToRemote { get; set; }

        /// <summary>
        /// Allow broadcast searches for licenses.
        /// </summary>
        [XmlElement(ElementName = "broadcastsearch")]
        public bool BroadcastSearch { get; set; }

        /// <summary>
        /// Retrieve remote access easily via "access_from_remote" attribute.
        /// </summary>
        [XmlIgnore]
        public RemoteAccess AccessFromRemote
        {
            // Only the lowercase strings listed below are recognised. Case is not folded, so
            // "Secure" falls to NoOne.
            get
            {
                RemoteAccess remoteAccess;
                switch (AccessFromRemoteAsString)
                {
                // Both "0" and any unknown or null value map to NoOne, so NoOne cannot tell an
                // explicit setting from a missing element.
                case "0":
                    remoteAccess = RemoteAccess.NoOne;
                    break;
                case "secure":
                    remoteAccess = RemoteAccess.Secure;
                    break;
                case "split":
                    remoteAccess = RemoteAccess.Split;
                    break;
                case "anyone":
                    remoteAccess = RemoteAccess.Anyone;
                    break;
                default:
                    remoteAccess = RemoteAccess.NoOne;
                    break;
                }

                return remoteAccess;
            }
        }

        /// <summary>
        /// Allow access from remote clients.
        /// </summary>
        [XmlElement(ElementName = "accessfromremote")]
        public string AccessFromRemoteAsString { get; set; }

        /// <summary>
        /// EMS URL addresses.
        /// </summary>
        [XmlElement(ElementName = "emsurl")]
        public List<string> EmsUrls { get; set; }

        /// <summary>
        /// IPs which can access.
        /// </summary>
        [XmlElement(ElementName = "access_restriction")]
        public List<string> AccessRestrictions { get; set; }

        /// <summary>
        /// IPs which can't access.
        /// </summary>
        [XmlElement(ElementName = "user_restriction")]
        public List<string> UserRestrictions { get; set; }

        /// <summary>
        /// License Manager machine IP.
        /// </summary>
        [XmlElement(ElementName = "serveraddr")]
        public List<string> ServerAddresses { get; set; }
    }
}
