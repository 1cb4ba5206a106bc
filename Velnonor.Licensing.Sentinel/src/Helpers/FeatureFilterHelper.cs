/*
 * Matches XML features against one license feature, by id range or exact id, and passes each
 * match's id back to that feature.
 */
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Helpers
{
    public class FeatureFilterHelper
    {
        public FeatureFilterHelper(LicenseFeature licenseFeatureToFind)
        {
            LicenseFeatureToFind = licenseFeatureToFind;
        }

        public LicenseFeature LicenseFeatureToFind { get; set; }

        public bool FeatureIsFeatureToFind(XmlFeature feature)
        {
            // && binds before ||, so a match is an id within MinId..MaxId inclusive or equal to
            // Id; a range of 10..20 matches id 15.
            if (LicenseFeatureToFind.MinId <= feature.Id && LicenseFeatureToFind.MaxId >= feature.Id || LicenseFeatureToFind.Id == feature.Id)
            {
                LicenseFeatureToFind.SetCurrentId(feature.Id);
                return true;
            }

            return false;
        }
    }
}
