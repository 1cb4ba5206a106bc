/*
 * Options for license handling. The constructor sets the AllProduct occupation strategy and allows
 * starting a trial and the update-all option, while releasing occupied licenses and changing
 * settings start off false.
 */
namespace Velnonor.Licensing.Models
{
    public class LicenseOptions
    {
        public LicenseOptions()
        {
            FeatureOccupationStrategy = FeatureOccupationStrategy.AllProduct;
            CanStartTrial = true;
            IsUpdateAllOptionVisible = true;
        }

        public FeatureOccupationStrategy FeatureOccupationStrategy { get; set; }

        public bool CanReleaseOccupiedLicenses { get; set; }

        public bool CanChangeLicenseSettings { get; set; }

        public bool CanStartTrial { get; set; }

        public bool IsUpdateAllOptionVisible { get; set; }
    }
}
