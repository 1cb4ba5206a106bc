using System;
using System.Windows;

namespace Velnonor.Licensing.Ux.Infrastructure.Converters
{
    /// <summary>
    /// Converts Boolean type to Boolean type value
    /// </summary>
    public sealed class BooleanConverter : GenericBooleanConverter<bool>
    {
        /// <summary>
        /// Initialize Boolean type to Boolean type value converter
        /// </summary>
        public BooleanConverter()
            : base(true, false)
        {
        }
    }
}
