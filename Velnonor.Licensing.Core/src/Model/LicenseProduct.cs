/*
 * A product with id, name, lock flag and feature list. Only IsLocked can be reassigned, but the
 * stored list is the one passed in and can still be changed.
 */
using System.Collections.Generic;

namespace Velnonor.Licensing.Models
{
    public class LicenseProduct
    {
        public LicenseProduct(int id, string name, bool isLocked, List<LicenseFeature> features)
        {
            Id = id;
            Name = name;
            Features = features;
            IsLocked = isLocked;
        }

        public int Id { get; }

        public string Name { get; }

        public bool IsLocked { get; set; }

        public List<LicenseFeature> Features { get; }
    }
}
