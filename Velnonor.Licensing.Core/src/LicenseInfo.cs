/*
 * Bare pair of a license type and a license state, both settable.
 */
namespace Velnonor.Licensing.Core
{
    public class LicenseInfo
    {
        public LicenseType LicenseType { get; set; }

        public LicenseState LicenseState { get; set; }
    }
}
