using Velnonor.Licensing.Core.Extensions;
using Velnonor.Licensing.I18n.Properties;

namespace Velnonor.Licensing.Core
{
    /// <summary>
    /// Enum LicenseStatus
    /// </summary>
    public enum LicenseStatus : int
    {
        /// <summary>
        /// The none
        /// </summary>
        [LocalizedDescription("LicenseStatus_None", typeof(Resources))]
        None = 0,
        /// <summary>
        /// The valid
        /// </summary>
        [LocalizedDescription("LicenseStatus_Valid", typeof(Resources))]
        Valid = 1,
        /// <summary>
        /// The invalid
        /// </summary>
        [LocalizedDescription("LicenseStatus_Invalid", typeof(Resources))]
        Invalid = 2,
        /// <summary>
        /// The invalid no license
        /// </summary>
        [LocalizedDescription("LicenseStatus_InvalidNoLicense", typeof(Resources))]
        InvalidNoLicense = 3,
        /// <summary>
        /// The invalid no available licenses
        /// </summary>
        [LocalizedDescription("LicenseStatus_InvalidNoAvailableLicenses", typeof(Resources))]
        InvalidNoAvailableLicenses = 4,
        /// <summary>
        /// The invalid not started
        /// </summary>
        [LocalizedDescription("LicenseStatus_InvalidNotStarted", typeof(Resources))]
        InvalidNotStarted = 5,
        /// <summary>
        /// The invalid expired
        /// </summary>
        [LocalizedDescription("LicenseStatus_Expired", typeof(Resources))]
        InvalidExpired = 6,
        /// <summary>
        /// The invalid outdated license service
        /// </summary>
        [LocalizedDescription("LicenseStatus_OutdatedLM", typeof(Resources))]
        OutdatedLM = 7,
    };

    /// <summary>
    /// Enum LicenseType
    /// </summary>
    public enum LicenseType : int
    {
        /// <summary>
        /// The unknown
        /// </summary>
        None = 0,
        /// <summary>
        /// The perpetual
        /// </summary>
        Perpetual = 1,
        /// <summary>
        /// The time period
        /// </summary>
        TimePeriod = 2,
        /// <summary>
        /// The trial
        /// </summary>
        Trial = 3,
        /// <summary>
        /// The execution count
        /// </summary>
        ExecutionCount = 4,
        /// <summary>
        /// The expiration date
        /// </summary>
        ExpirationDate = 5
    };

    /// <summary>
    /// Enum HostType
    /// </summary>
    public enum HostType : int
    {
        /// <summary>
        /// The unknown
        /// </summary>
        None = 0,
        /// <summary>
        /// The single user
        /// </summary>
        Sl = 1,
        /// <summary>
        /// The network
        /// </summary>
        Hl = 2,
    };

    /// <summary>
    /// Enum HostScope
    /// </summary>
    public enum HostScope : int
    {
        /// <summary>
        /// The none
        /// </summary>
        None = 0,
        /// <summary>
        /// The local
        /// </summary>
        Local = 1,
        /// <summary>
        /// The remote
        /// </summary>
        Remote = 2,
    };

    /// <summary>
    /// Enum LicenseState
    /// </summary>
    public enum LicenseState : int
    {
        /// <summary>
        /// The unknown
        /// </summary>
        None = 0,
        /// <summary>
        /// The not started
        /// </summary>
        NotStarted = 1,
        /// <summary>
        /// The started
        /// </summary>
        Started = 2,
        /// <summary>
        /// The expired
        /// </summary>
        Expired = 3,
        /// <summary>
        /// Expired a short while ago
        /// </summary>
        RecentlyExpired = 4
    }
}

namespace Velnonor.Licensing.Models
{
    /// <summary>
    /// Feature Occupation Strategy
    /// </summary>
    public enum FeatureOccupationStrategy : int
    {
        /// <summary>
        /// No member is 0, so a default or uninitialized value is not a named strategy.
        /// </summary>
        Simple = 1,
        AllProduct = 2
    }
}
