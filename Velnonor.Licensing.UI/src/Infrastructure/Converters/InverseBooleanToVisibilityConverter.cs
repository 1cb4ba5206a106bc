/*
 * Uses the same base as BooleanToVisibilityConverter with the two values swapped: Collapsed first,
 * then Visible.
 */
using System.Windows;

namespace Velnonor.Licensing.UI.Infrastructure.Converters
{
    public class InverseBooleanToVisibilityConverter : GenericBooleanConverter<Visibility>
    {
        public InverseBooleanToVisibilityConverter() : base(Visibility.Collapsed, Visibility.Visible) { }
    }
}
