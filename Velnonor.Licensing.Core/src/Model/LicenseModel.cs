/*
 * Mutable description of a license container and its products. LicenseModelComparer compares Id,
 * Type, VendorId, the two flags and Products, and ignores the other properties.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Model
{
    public class LicenseModel
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public string VendorId { get; set; }

        public bool IsLocked { get; set; }

        public bool IsRehostable { get; set; }

        public string HostName { get; set; }
        public string IpAddress { get; set; }

        public IEnumerable<LicenseProductModel> Products { get; set; }

        public LicenseUpdateStatus UpdateStatus { get; set; }
    }
}
