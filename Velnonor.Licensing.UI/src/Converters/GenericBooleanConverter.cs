using System;
using System.Globalization;
using System.Windows.Data;

namespace Velnonor.Licensing.UI.Converters;

/// <summary>
/// Converts a boolean to one of two values of T, and such a value back to the boolean.
/// </summary>
public class GenericBooleanConverter<T> : IValueConverter
{
    public GenericBooleanConverter(T trueValue, T falseValue)
    {
        True = trueValue;
        False = falseValue;
    }

    public T True { get; set; }

    public T False { get; set; }

    public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is bool boolean && boolean ? True : False;
    }

    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is T typed && Equals(typed, True);
    }
}
