using System.Collections.Generic;

namespace VELNONOR.Licensing.ManagerTool.ToolApi
{
    /// <summary>
    /// Describes a license product's availability on the client machine
    /// </summary>
    public enum LicenseProductType
    {
        /// <summary>
        /// Product is not available
        /// </summary>
        None,

        /// <summary>
        /// Product is available as a provisional license
        /// </summary>
        Trial,

        /// <summary>
        /// Product is available as a full license
        /// </summary>
        Full
    };

    /// <summary>
    /// Settings used to create a provisional (trial) license.
    /// </summary>
    public class ProvisionalLicenseInfo
    {
        public int FeatureId { get; set; } // FeatureId associated with provisional license
        public int TrialLength { get; set; } // Trial length in days
        public string ApplicationCode { get; set; } // Unique application code for application (from KSS)
    }

    /// <summary>
    /// Contains the version independed details for the license tool client. The contents of 
    /// the object will depend on the version of the license library.
    /// </summary>
    public class ApplicationParameters
    {
        public string AppName { get; set; }                    // Name of the application
        public List<ProductInfo> Products { get; set; }        // Product description
        public ProvisionalLicenseInfo TrialInfo { get; set; }   // Options on how to generate provisional licenseses
    }
}
