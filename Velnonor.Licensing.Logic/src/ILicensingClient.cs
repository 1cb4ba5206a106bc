/*
 * Contract for querying license info for a product flavour, with an optional list of commercial
 * versions.
 */
using Velnonor.Licensing.Core.Model;
using System.Collections.Generic;

namespace Velnonor.Licensing.Logic
{
    public interface ILicensingClient
    {
        ILicenseInfo GetLicenseInfo(string productFlavour);
        ILicenseInfo GetLicenseInfo(string productFlavour, IEnumerable<string> commercialVersions);
    }
}
