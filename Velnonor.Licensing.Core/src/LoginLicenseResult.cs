/*
 * Result of a feature login. It holds the host of the key used, the product logged in, and a map
 * from feature id to whether that feature was logged in. These sit on top of LoginResultBase's
 * success, license type, status and expiry. Host fields are set only by the full constructor.
 * LoginStatus is the only member that recomputes Success after construction.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Core;

namespace Velnonor.Licensing.Models
{
    public class LoginLicenseResult : LoginResultBase
    {
        public string HostName { get; private set; }

        public int HostScope { get; private set; }

        public string HostKeyId { get; private set; }

        public int HostKeyType { get; private set; }

        public int LoggedInProductId { get; set; }

        public int LoggedInProductEmsId { get; set; }

        /// <summary>
        /// Keyed by feature id. The default constructor sets an empty dictionary, and the other
        /// constructors store whatever is passed, null included.
        /// </summary>
        public IReadOnlyDictionary<int, bool> LoggedInFeatures { get; set; }

        private LoginState _loginStatus;

        /// <summary>
        /// How far the requested features are logged in; set by the per-client login managers.
        /// Setting it also sets Success: only LoggedIn is a success.
        /// </summary>
        public LoginState LoginStatus
        {
            get => _loginStatus;
            set
            {
                _loginStatus = value;
                Success = value == LoginState.LoggedIn;
            }
        }

        /// <summary>
        /// Defaults: no success, empty host strings, zero ids, an empty feature map, no license
        /// type, DateTime.MinValue as expiry, and status None.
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

        /// <summary>
        /// The default constructor runs first, then LoginStatus replaces its false Success. For
        /// example, LoggedIn gives Success true and PartiallyLoggedIn gives false.
        /// </summary>
        public LoginLicenseResult(LoginState loginStatus, int loggedInProductId, int loggedInProductEmsId, IReadOnlyDictionary<int, bool> loggedInFeatures)
            : this()
        {
            LoginStatus = loginStatus;
            LoggedInProductId = loggedInProductId;
            LoggedInProductEmsId = loggedInProductEmsId;
            LoggedInFeatures = loggedInFeatures;
        }

        /// <summary>
        /// Takes success as given without touching LoginStatus, which keeps the enum's default
        /// value.
        /// </summary>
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
