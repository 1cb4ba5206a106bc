/*
 * Plain data holder for one license row; every value, including DaysLeft, is a string.
 */
namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class LicenseItem
    {
        public string FeatureName { get; set; }

        public string LicenseType { get; set; }

        public string DaysLeft { get; set; }

        public string HostName { get; set; }

        public string Scope { get; set; }
    }
}
