namespace VELNONOR.Licensing.ManagerTool.ToolApi
{
    /// <summary>
    /// Contains a contiguous range of features
    /// </summary>
    public class FeatureInfo
    {
        /// <summary>
        /// The minimum (inclusive) feature ID
        /// </summary>
        public int MinId { get; set; }

        /// <summary>
        /// The maximum (inclusive) feature ID
        /// </summary>
        public int MaxId { get; set; }
    }
}
