/*
 * Carries the outcome of a login. The success flag, license type, license status and expiration
 * date go to LoginResultBase. The logged-in product, host, message, feature and ProductEmsId are
 * kept in this class. The values are set once by a constructor and have no setters.
 */
using System;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Core.Model
{
    /// <summary>
    /// Login result holding the logged-in product, host, message and feature.
    /// </summary>
    public class LoginResult : LoginResultBase
    {
        /// <summary>
        /// A value of 0 can come from the shorter constructor, which passes 0 whenever no id is
        /// supplied.
        /// </summary>
        public int ProductEmsId { get; }

        public LicenseProduct LoggedInProduct { get; }

        public HostInfo HostInfo { get; }

        public string Message { get; }

        public FeatureInfo FeatureInfo { get; }

        /// <summary>
        /// The base constructor runs first with the shared login fields. The remaining arguments
        /// are stored without null checks, so any reference property may be null.
        /// </summary>
        public LoginResult(
            bool success,
            LicenseProduct loggedInProduct,
            LicenseStatus licenseStatus,
            HostInfo hostInfo,
            string message,
            FeatureInfo featureInfo,
            int productEmsId,
            LicenseType licenseType,
            DateTime expirationDate
            )
            : base(success, licenseType, licenseStatus, expirationDate)
        {
            HostInfo = hostInfo;
            LoggedInProduct = loggedInProduct;
            ProductEmsId = productEmsId;
            Message = message;
            FeatureInfo = featureInfo;
        }

        /// <summary>
        /// Shorthand overload: message is empty, feature info is null and ProductEmsId is 0, so
        /// callers must handle a null FeatureInfo.
        /// </summary>
        public LoginResult(
            bool success,
            LicenseProduct loggedInProduct,
            LicenseStatus licenseStatus,
            HostInfo hostInfo,
            LicenseType licenseType,
            DateTime expirationDate
            )
            : this(
                success,
                loggedInProduct,
                licenseStatus,
                hostInfo,
                string.Empty,
                null,
                0,
                licenseType,
                expirationDate
                )
        { }
    }
}
