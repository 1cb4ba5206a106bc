/*
 * Specializes GenericBooleanConverter for Visibility, passing Visible, then Collapsed, to its
 * constructor.
 */
using System.Windows;

namespace Velnonor.Licensing.UI.Infrastructure.Converters
{
    public sealed class BooleanToVisibilityConverter : GenericBooleanConverter<Visibility>
    {
        public BooleanToVisibilityConverter() : base(Visibility.Visible, Visibility.Collapsed) { }
    }
}
