using Velnonor.Licensing.I18n.Properties;
using System;

namespace Velnonor.Licensing.Core
{
    /// <summary>
    /// Update strategy enum definition
    /// </summary>
    public enum UpdateStrategy : int
    {
        /// <summary>
        /// None
        /// </summary>
        None = 1,
        /// <summary>
        /// Update
        /// </summary>
        Update = 2
    }

    /// <summary>
    /// Enum ApplicationPageType
    /// </summary>
    public enum PageType : int
    {
        /// <summary>
        /// The home page
        /// </summary>
        HomePage = 0,
        /// <summary>
        /// The licenses
        /// </summary>
        Licenses = 1,
        /// <summary>
        /// The activation
        /// </summary>
        Activation = 2,
        /// <summary>
        /// The transfer
        /// </summary>
        Transfer = 3
    }
}
