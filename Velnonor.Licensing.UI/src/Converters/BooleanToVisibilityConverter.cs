using System.Windows;

namespace Velnonor.Licensing.UI.Converters
{
    /// <summary>
    /// The <see cref="GenericBooleanConverter"/> with true mapping to <see cref="Visibility.Visible"/> and false mapping to <see cref="Visibility.Collapsed"/>
    /// </summary>
    public sealed class BooleanToVisibilityConverter : GenericBooleanConverter<Visibility>
    {
        /// <summary>
        /// Collapsed rather than Hidden, so a false value also removes the element from layout.
        /// </summary>
        public BooleanToVisibilityConverter()
            : base(Visibility.Visible, Visibility.Collapsed)
        {
        }
    }
}
