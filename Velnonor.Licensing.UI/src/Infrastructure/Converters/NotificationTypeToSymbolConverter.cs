/*
 * Maps a NotificationType to a symbol name string. It tests for error, then warning, then success
 * through NotificationHelper; null, or a type matching none of the three tests, gives an empty
 * string.
 */
using Velnonor.Licensing.Core.Infrastructure;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velnonor.Licensing.UI.Infrastructure.Converters
{
    [ValueConversion(typeof(NotificationType), typeof(string))]
    public sealed class NotificationTypeToSymbolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) { return string.Empty; }

            var notificationType = (NotificationType)value;

            // The order of the tests matters when a type passes more than one of them: the first
            // match wins.
            if (Helpers.NotificationHelper.IsError(notificationType))
            {
                return "ErrorBadge";
            }

            else if (Helpers.NotificationHelper.IsWarning(notificationType))
            {
                return "Error";
            }

            else if (Helpers.NotificationHelper.IsSuccess(notificationType))
            {
                return "Completed";
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The mapping is one-way; a TwoWay binding that writes back through this converter
            // throws.
            throw new NotSupportedException();
        }
    }
}
