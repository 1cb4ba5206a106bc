/*
 * Groups a feature id and product id with an Aladdin HASP session and a license status.
 */
namespace Velnonor.Licensing.Sentinel.Model
{
    using Velnonor.Licensing.Core;

    internal class FeatureLoginContext
    {
        public int FeatureId { get; set; }

        public int ProductId { get; set; }

        public Aladdin.HASP.Hasp Session { get; set; }

        public LicenseStatus Status { get; set; }
    }
}
