using System;
using System.Collections.Generic;

namespace Velnonor.Licensing.Logic
{
    /// <summary>
    /// Entitlement states of a product license; Unknown is the default value zero.
    /// </summary>
    public enum LicenseEntitlementType
    {
        /// <summary>
        /// LicenseEntitlementType is not recognized
        /// </summary>
        Unknown = 0,

        /// <summary>  
        /// There is no license
        /// </summary>  
        Unlicensed,

        /// <summary>
        /// Has a license but is not allowed to use the product
        /// </summary>  
        Unentitled,

        /// <summary>
        /// Has a license and is allowed to use the product
        /// </summary>  
        Entitled
    }

    /// <summary>
    /// A single license entry with its entitlement state and product version.
    /// </summary>
    public interface ILicense
    {
        LicenseEntitlementType Type { get; set; }
        string SalesforceProductVersion { get; set; }
    }
    

    /// <summary>
    /// Licenses found for one product flavour.
    /// </summary>
    public interface ILicenseInfo
    {
        string ProductFlavour { get; set; }

        List<ILicense> Licenses { get; set; }
    }
}
