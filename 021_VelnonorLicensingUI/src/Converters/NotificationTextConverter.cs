using System;
using System.Globalization;
using System.Windows.Data;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.ViewModels;

namespace Velnonor.Licensing.UI.Converters;

/// <summary>
/// Gives a notification's text as NotificationHelper words it, for the notification detail views.
/// </summary>
[ValueConversion(typeof(NotificationViewModel), typeof(string))]
public sealed class NotificationTextConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value is NotificationViewModel notification
            ? NotificationHelper.GetText(notification.NotificationType, notification.TextData, notification.Date)
            : string.Empty;
    }

    /// <summary>
    /// One-way only; two-way bindings with this converter throw.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
