/*
 * Groups licenses under a product flavour; the constructor starts the list empty, so Licenses is
 * not null unless it is reassigned.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Core.Entities;

namespace Velnonor.Licensing.Logic
{
    public class LicenseInfo : ILicenseInfo
    {
        public LicenseInfo()
        {
            Licenses = new List<ILicense>();
        }

        public string ProductFlavour { get; set; }

        public List<ILicense> Licenses { get; set; }
    }
}
