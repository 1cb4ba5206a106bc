using System;
using System.Windows;

namespace Velnonor.Licensing.Ux.Infrastructure.Converters
{
    /// <summary>
    /// Converts Boolean type to visibility type value
    /// </summary>
    public class InverseBooleanToVisibilityConverter : GenericBooleanConverter<Visibility>
    {
        /// <summary>
        /// Initialize Boolean type to visibility type value converter
        /// </summary>
        public InverseBooleanToVisibilityConverter()
            : base(Visibility.Collapsed, Visibility.Visible)
        {
        }
    }
}
