/*
 * Maps the config element of the license manager's admin response onto typed properties so
 * XmlSerializer can fill it, either when LoadConfigurationData asks for every element with name
 * "*" or when GetServerAddresses asks for serveraddr. Each property binds to the child element
 * with the XML name in its attribute. Elements absent from the reply keep their defaults (false, 0
 * or null), and elements this class does not declare are skipped by the serializer rather than
 * failing the read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Velnonor.Licensing.Sentinel.Admin
{
    /// <summary>
    /// The XmlRoot name only counts when this type is the top-level document; nested in
    /// ConfigAdminResponse, the element name comes from the XmlElement on ConfigData.
    /// </summary>
    [XmlRoot(ElementName = "config")]
    public class ConfigurationData
    {
        [XmlElement(ElementName = "friendlyname")]
        public string Friendlyname { get; set; }

        [XmlElement(ElementName = "ini_timestamp")]
        public string IniTimestamp { get; set; }

        /// <summary>
        /// Bool fields use XmlSerializer's xsd boolean parsing: "true", "false", "1" and "0" are
        /// accepted, and any other text makes Deserialize throw, aborting the whole load.
        /// </summary>
        [XmlElement(ElementName = "accremote")]
        public bool AccRemote { get; set; }

        /// <summary>
        /// Int fields must hold plain integer text; an empty element or a value outside the Int32
        /// range makes Deserialize throw rather than yield 0.
        /// </summary>
        [XmlElement(ElementName = "pagerefresh")]
        public int PageRefresh { get; set; }

        [XmlElement(ElementName = "linesperpage")]
        public int LinesPerPage { get; set; }

        [XmlElement(ElementName = "dolog")]
        public bool DoLog { get; set; }

        [XmlElement(ElementName = "access_log_maxsize")]
        public int AccessLogMaxsize { get; set; }

        [XmlElement(ElementName = "loglocal")]
        public bool Loglocal { get; set; }

        [XmlElement(ElementName = "logremote")]
        public bool LogRemote { get; set; }

        [XmlElement(ElementName = "logadmin")]
        public bool LogAdmin { get; set; }

        [XmlElement(ElementName = "doerrorlog")]
        public bool DoErrorlog { get; set; }

        [XmlElement(ElementName = "error_log_maxsize")]
        public int ErrorLogMaxsize { get; set; }

        [XmlElement(ElementName = "rotatelogs")]
        public bool RotateLogs { get; set; }

        [XmlElement(ElementName = "zip_logs_days")]
        public int ZipLogsDays { get; set; }

        [XmlElement(ElementName = "delete_logs_days")]
        public int DeleteLogsDays { get; set; }

        [XmlElement(ElementName = "old_files_delete_days")]
        public int OldFilesDeleteDays { get; set; }

        [XmlElement(ElementName = "dopidfile")]
        public bool DoPidFile { get; set; }

        [XmlElement(ElementName = "passconfig")]
        public bool PassConfig { get; set; }

        [XmlElement(ElementName = "passacc")]
        public bool PassAcc { get; set; }

        [XmlElement(ElementName = "enablehaspc2v")]
        public bool EnableHaspC2V { get; set; }

        [XmlElement(ElementName = "user_restriction")]
        public string UserRestriction { get; set; }

        /// <summary>
        /// This is the same accesstoremote element that CanAccessToRemote reads as raw text and
        /// tests for exactly "1"; here it goes through bool parsing, so "1" and "true" both give
        /// true.
        /// </summary>
        [XmlElement(ElementName = "accesstoremote")]
        public bool AccessToRemote { get; set; }

        [XmlElement(ElementName = "broadcastsearch")]
        public bool BroadcastSearch { get; set; }

        [XmlElement(ElementName = "aggressive")]
        public bool Aggressive { get; set; }

        /// <summary>
        /// With no wrapper element, each repeated serveraddr child becomes one list entry in
        /// document order; GetServerAddresses returns this list, and RemoveServerAddresses filters
        /// it before AddServerAddresses rewrites the set.
        /// </summary>
        [XmlElement(ElementName = "serveraddr")]
        public List<string> Serveraddr { get; set; }

        [XmlElement(ElementName = "accessfromremote")]
        public bool AccessFromRemote { get; set; }

        [XmlElement(ElementName = "enabledetach")]
        public bool EnableDetach { get; set; }

        [XmlElement(ElementName = "commuter_delete_days")]
        public int CommuterDeleteDays { get; set; }

        [XmlElement(ElementName = "reservedseats")]
        public int ReservedSeats { get; set; }

        [XmlElement(ElementName = "reservedpercent")]
        public int ReservedPercent { get; set; }

        [XmlElement(ElementName = "detachmaxdays")]
        public int DetachMaxDays { get; set; }

        [XmlElement(ElementName = "upload_size_max")]
        public int UploadSizeMax { get; set; }

        [XmlElement(ElementName = "configdir")]
        public string ConfigDir { get; set; }

        [XmlElement(ElementName = "cert_license_dir")]
        public string CertLicenseDir { get; set; }

        /// <summary>
        /// From here on, flags are kept as strings, so any text, even empty, is taken as sent,
        /// without the parse failures the bool and int fields can raise.
        /// </summary>
        [XmlElement(ElementName = "bind_local_only")]
        public string BindLocalOnly { get; set; }

        [XmlElement(ElementName = "has_ipv4")]
        public string HasIpv4 { get; set; }

        [XmlElement(ElementName = "has_ipv6")]
        public string HasIpv6 { get; set; }

        [XmlElement(ElementName = "disable_ipv4")]
        public string DisableIpv4 { get; set; }

        [XmlElement(ElementName = "disable_ipv6")]
        public string DisableIpv6 { get; set; }

        [XmlElement(ElementName = "download_url")]
        public string DownloadUrl { get; set; }

        [XmlElement(ElementName = "update_host")]
        public string UpdateHost { get; set; }

        [XmlElement(ElementName = "language_url")]
        public string LanguageUrl { get; set; }

        /// <summary>
        /// Repeated emsurl elements collect into this list the same way serveraddr entries do.
        /// </summary>
        [XmlElement(ElementName = "emsurl")]
        public List<string> EmsUrl { get; set; }
        
        [XmlElement(ElementName = "getinfo_uncached")]
        public string GetInfoUncached { get; set; }

        [XmlElement(ElementName = "lm_port")]
        public string LmPort { get; set; }

        [XmlElement(ElementName = "load_balancing")]
        public string LoadBalancing { get; set; }

        [XmlElement(ElementName = "no_auto_fwup")]
        public string NoAutoFwup { get; set; }

        [XmlElement(ElementName = "no_disk_write")]
        public string NoDiskWrite { get; set; }

        [XmlElement(ElementName = "disable_offline_detach")]
        public string DisableOfflineDetach { get; set; }

        [XmlElement(ElementName = "disable_disconnect")]
        public string DisableDisconnect { get; set; }

        [XmlElement(ElementName = "ignore_unknown_options")]
        public string IgnoreUnknownOptions { get; set; }
    }
}
