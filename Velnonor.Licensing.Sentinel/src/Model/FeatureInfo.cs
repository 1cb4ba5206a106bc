/*
 * Holds what is known about one licensed feature: its id, license type and state, expiration date
 * and whether it is usable.
 */
using System;

namespace Velnonor.Licensing.Sentinel.Model
{
    public class FeatureInfo
    {
        public FeatureInfo(int id, LicenseType licenseType, LicenseState licenseState, DateTime expirationDate, bool usable)
        {
            Id = id;
            LicenseType = licenseType;
            LicenseState = licenseState;
            ExpirationDate = expirationDate;
            Usable = usable;
        }

        public int Id { get; }

        public LicenseType LicenseType { get; }

        public LicenseState LicenseState { get; }

        public DateTime ExpirationDate { get; set; }

        public bool Usable { get; }

        /// <summary>
        /// Not set by the constructor, so it stays null until a caller assigns it.
        /// </summary>
        public string ProductName { get; set; }
    }
}
