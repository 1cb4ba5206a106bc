/*
 * Immutable result of a login attempt that adds product, host, message, feature and ProductEmsId
 * to the success, type, status and expiry that LoginResultBase keeps.
 */
using System;
using Velnonor.Licensing.Core.Model;

namespace Velnonor.Licensing.Core
{
    public class LoginResult : LoginResultBase
    {
        /// <summary>
        /// Success, licenseType, licenseStatus and expirationDate go to the base constructor, and
        /// the rest are stored here.
        /// </summary>
        public LoginResult(bool success, LicenseProduct loggedInProduct, LicenseStatus licenseStatus, HostInfo hostInfo, string message, FeatureInfo featureInfo, string productEmsId, LicenseType licenseType, DateTime expirationDate) : base(success, licenseType, licenseStatus, expirationDate)
        {
            HostInfo = hostInfo;
            LoggedInProduct = loggedInProduct;
            ProductEmsId = productEmsId;
            Message = message;
            FeatureInfo = featureInfo;
        }

        /// <summary>
        /// Short form for results without detail: Message and ProductEmsId become empty strings and
        /// FeatureInfo is null.
        /// </summary>
        public LoginResult(bool success, LicenseProduct loggedInProduct, LicenseStatus licenseStatus, HostInfo hostInfo, LicenseType licenseType, DateTime expirationDate) : this(success, loggedInProduct, licenseStatus, hostInfo, string.Empty, null, string.Empty, licenseType, expirationDate) { }

        public string ProductEmsId { get; }

        public LicenseProduct LoggedInProduct { get; }

        public HostInfo HostInfo { get; }

        public string Message { get; }

        public FeatureInfo FeatureInfo { get; }
    }
}
