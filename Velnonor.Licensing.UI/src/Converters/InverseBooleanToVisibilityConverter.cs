using System.Windows;

namespace Velnonor.Licensing.UI.Converters;

/// <summary>
/// The <see cref="GenericBooleanConverter"/> with false mapping to <see cref="Visibility.Visible"/> and true mapping to <see cref="Visibility.Collapsed"/>
/// </summary>
public class InverseBooleanToVisibilityConverter : GenericBooleanConverter<Visibility>
{
    /// <summary>
    /// Arguments are passed in (true, false) order, so true collapses and false shows.
    /// </summary>
    public InverseBooleanToVisibilityConverter()
        : base(Visibility.Collapsed, Visibility.Visible)
    {
    }
}
