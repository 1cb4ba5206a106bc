/*
 * License check outcomes: None, Valid, several Invalid causes, and OutdatedLM.
 */
namespace Velnonor.Licensing.Sentinel.Model
{
    public enum LicenseStatus
    {
        None,
        Valid,
        Invalid,
        InvalidNoLicense,
        InvalidNoAvailableLicenses,
        InvalidNotStarted,
        InvalidExpired,
        OutdatedLM
    }
}
