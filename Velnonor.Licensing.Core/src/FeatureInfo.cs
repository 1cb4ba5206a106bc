/*
 * Holds one licensed feature's id, license type, license state, expiry and usability. Only the
 * expiry and the product name can change after construction.
 */
using System;

namespace Velnonor.Licensing.Core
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

        public string ProductName { get; set; }

        public static int TrialId => 999;

        /// <summary>
        /// Only the Id decides this. A feature is a trial when its Id equals TrialId, whatever its
        /// license type or state.
        /// </summary>
        public bool IsTrialLicense => Id.Equals(TrialId);
    }
}
