using System;
using System.Globalization;
using System.Windows.Data;

namespace Velnonor.Licensing.Ux.Infrastructure.Converters
{
    /// <summary>
    /// Converts a bool to one of two values and back; anything that is not a bool converts to the
    /// false value.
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
            return value is bool && (bool)value ? True : False;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is T && Equals((T)value, True);
        }
    }
}
