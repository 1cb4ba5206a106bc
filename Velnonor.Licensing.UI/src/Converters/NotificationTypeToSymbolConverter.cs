/*
 * Maps a notification type to a symbol name for display. The error group is checked first, then
 * warnings, then successes, and a type in none of them yields an empty string. Conversion back is
 * unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velnonor.Licensing.Core.Notifications;
using Velnonor.Licensing.UI.Helpers;
using NotificationType = Velnonor.Licensing.Core.Notifications.NotificationType;

namespace Velnonor.Licensing.UI.Converters;

[ValueConversion(typeof(NotificationType), typeof(string))]
public sealed class NotificationTypeToSymbolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null binding value gives an empty symbol instead of failing the cast below.
        if (value == null)
            return string.Empty;

        // Any non-null value that is not a NotificationType throws InvalidCastException here.
        var notificationType = (NotificationType)value;

        return notificationType.IsError()
            ? "ErrorBadge"
            : notificationType.IsWarning()
                ? "Error"
                : notificationType.IsSuccess()
                    ? "Completed"
                    : string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
