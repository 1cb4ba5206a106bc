/*
 * Plain data holder for one license row; every field, DaysLeft included, is kept as text.
 */
namespace Velnonor.Licensing.UI.Infrastructure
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
