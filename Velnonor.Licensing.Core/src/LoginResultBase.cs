/*
 * Common outcome of a login: success flag, license type, status and expiry. Only derived types can
 * change Success, and LicenseStatus is fixed in the constructor, while type and expiry stay
 * settable.
 */
using System;

namespace Velnonor.Licensing.Core
{
    public class LoginResultBase
    {
        public bool Success { get; protected set; }

        public LicenseType LicenseType { get; set; }

        public LicenseStatus LicenseStatus { get; }

        public DateTime ExpirationDate { get; set; }

        public LoginResultBase(bool success, LicenseType licenseType, LicenseStatus licenseStatus, DateTime expirationDate)
        {
            Success = success;
            LicenseType = licenseType;
            ExpirationDate = expirationDate;
            LicenseStatus = licenseStatus;
        }
    }
}
