using System;
using System.Collections.Generic;

namespace Velnonor.Licensing.Core
{
    /// <summary>
    /// Login result carrying host and product details plus a map of feature id to a flag.
    /// </summary>
    public class LoginLicenseResult : LoginResultBase
    {
        public string HostName { get; private set; }

        public int HostScope { get; private set; }

        public string HostKeyId { get; private set; }

        public int HostKeyType { get; private set; }

        public int LoggedInProductId { get; private set; }

        public int LoggedInProductEmsId { get; private set; }

        public IReadOnlyDictionary<int, bool> LoggedInFeatures { get; private set; }

        /// <summary>
        /// Default instance: unsuccessful, empty strings, zero ids, an empty feature map, None type
        /// and status, and DateTime.MinValue expiry.
        /// </summary>
        public LoginLicenseResult()
            : this(
                false,
                string.Empty,
                0,
                string.Empty,
                0,
                0,
                0,
                new Dictionary<int, bool>(),
                LicenseType.None,
                DateTime.MinValue,
                LicenseStatus.None)
        { }

        public LoginLicenseResult(
            bool success,
            string hostName,
            int hostScope,
            string hostKeyId,
            int hostKeyType,
            int loggedInProductId,
            int loggedInProductEmsId,
            IReadOnlyDictionary<int, bool> loggedInFeatures,
            LicenseType licenseType,
            DateTime expirationDate,
            LicenseStatus licenseStatus)
            : base(success, licenseType, licenseStatus, expirationDate)
        {
            HostName = hostName;
            HostScope = hostScope;
            HostKeyId = hostKeyId;
            HostKeyType = hostKeyType;
            LoggedInProductId = loggedInProductId;
            LoggedInProductEmsId = loggedInProductEmsId;
            LoggedInFeatures = loggedInFeatures;
        }
    }
}
