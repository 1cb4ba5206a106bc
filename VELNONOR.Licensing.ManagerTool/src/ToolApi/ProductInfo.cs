using System.Collections.Generic;

namespace VELNONOR.Licensing.ManagerTool.ToolApi
{
    /// <summary>
    /// Describes a product
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// Gets or sets the identifier for this product
        /// </summary>
        public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name for this product
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets wether or not this product is locked (not currently used)
		/// </summary>
		public bool IsLocked { get; set; }
		/// <summary>
		/// Inclusive ID ranges; init rejects a product with no list.
		/// </summary>
		public List<FeatureInfo> Features { get; set; }
    }
}
