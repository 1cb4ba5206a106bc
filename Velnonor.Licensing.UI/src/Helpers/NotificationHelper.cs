/*
 * Turns stored notifications into view models and localized display text, and sorts notification
 * types into success, warning and error groups. GetText picks a resource format string by type and
 * fills its placeholders from the text data. For the low-valued types, entries written in the
 * universal sortable date form are reformatted. For the other types, the notification's own date
 * is added as the last placeholder. Both kinds of date output use the current thread's culture,
 * and the symbol converter relies on the grouping methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Velnonor.Licensing.Core.Notifications;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.UI.ViewModels;
using NotificationType = Velnonor.Licensing.Core.Notifications.NotificationType;

namespace Velnonor.Licensing.UI.Helpers;

public static class NotificationHelper
{
    /// <summary>
    /// Copies each notification field onto a new view model that receives the given mediator; the
    /// notification object itself is not kept.
    /// </summary>
    public static NotificationViewModel ToViewModel(this Notification notification, Core.Infrastructure.IMediator mediator)
    {
        return new NotificationViewModel(mediator)
        {
            Id = notification.Id,
            NotificationType = notification.NotificationType,
            TextData = notification.TextData,
            Date = notification.Date,
            Read = notification.Read,
            Details = notification.Details,
        };
    }

    public static string GetText(NotificationType notificationType, IEnumerable<string> textData, DateTime date)
    {
        // A type not listed in the switch keeps an empty format string, so the result is empty
        // whatever the text data holds.
        var notificationText = string.Empty;

        switch (notificationType)
        {
            case NotificationType.GenericError:
                notificationText = Resources.Notifications_Error;
                break;
            case NotificationType.ProductExpired:
                notificationText = Resources.Notifications_ProductExpired;
                break;
            case NotificationType.ProductIsAboutToExpire:
                notificationText = Resources.Notifications_ProductIsAboutToExpire;
                break;
            case NotificationType.LicenseAdded:
                notificationText = Resources.Notifications_LicenseAdded;
                break;
            case NotificationType.LicenseUpdated:
                notificationText = Resources.Notifications_LicenseUpdated;
                break;
            case NotificationType.LicenseRemoved:
                notificationText = Resources.Notifications_LicenseRemoved;
                break;
            case NotificationType.LicenseTransferred:
                notificationText = Resources.Notifications_LicenseTransferred;
                break;
            case NotificationType.DriverUp:
                notificationText = Resources.Notifications_DriverUp;
                break;
            case NotificationType.DriverDown:
                notificationText = Resources.Notifications_DriverDown;
                break;
            case NotificationType.LicenseHasNoUpdates:
                notificationText = Resources.Notifications_LicenseNoUpdates;
                break;
            case NotificationType.LicenseTransferFailure:
                notificationText = Resources.Notifications_LicenseTransferredFailure;
                break;
            case NotificationType.RemoteNotUpdatable:
                notificationText = Resources.Notifications_RemoteNotUpdatableMessage;
                break;
            case NotificationType.LicenseNotSupported:
                notificationText = Resources.Notifications_ContainerNotSupportedMessage;
                break;
            case NotificationType.LicenseUpdateError:
                notificationText = Resources.Notifications_LicenseUpdateErrorMessage;
                break;
        }

        var textDataCount = textData.Count();
        // There is one slot more than there are text entries: on the second path the last slot
        // holds the formatted date, and on the first path it stays null, which string.Format
        // renders as empty.
        var placeHoldersData = new string[textDataCount + 1];
        // Relies on the declaration order of NotificationType: every type whose value is at most
        // ProductIsAboutToExpire takes this path, so reordering the enum changes which types do.
        if (notificationType <= NotificationType.ProductIsAboutToExpire)
        {
            for (var i = 0; i < textDataCount; i++)
            {
                var textEntry = textData.ElementAt(i);
                // Only entries matching the "u" pattern (yyyy-MM-dd HH:mm:ssZ) are turned into
                // day, abbreviated month and year; any other text passes through unchanged.
                if (DateTime.TryParseExact(textEntry, "u", null, DateTimeStyles.None, out var dateTime))
                {
                    placeHoldersData[i] = dateTime.ToString("dd MMM yyyy", CurrentCultureInfo);
                }
                else
                {
                    placeHoldersData[i] = textEntry;
                }
            }
        }
        else
        {
            // Text entries fill the leading slots unchanged, so with two entries the date lands in
            // slot 2 and the resource string must reference it as {2}.
            textData.ToArray().CopyTo(placeHoldersData, 0);
            placeHoldersData[^1] = date.ToString("dd MMM yyyy", CurrentCultureInfo);
        }

        // A format string that references more placeholders than there are slots throws
        // FormatException.
        return string.Format(notificationText, placeHoldersData);
    }

    /// <summary>
    /// This is read on each access, so the text follows the culture of whichever thread calls
    /// GetText.
    /// </summary>
    private static CultureInfo CurrentCultureInfo => Thread.CurrentThread.CurrentCulture;

    /// <summary>
    /// To be used with the NotificationType enum only
    /// </summary>
    public static bool IsSuccess(this NotificationType type)
    {
        return type is
            NotificationType.LicenseUpdated or
            NotificationType.LicenseAdded or
            NotificationType.LicenseTransferred or
            NotificationType.DriverUp;
    }

    /// <summary>
    /// To be used with the NotificationType enum only
    /// </summary>
    public static bool IsWarning(this NotificationType type)
    {
        return type is NotificationType.ProductIsAboutToExpire or NotificationType.LicenseHasNoUpdates;
    }

    /// <summary>
    /// To be used with the NotificationType enum only
    /// </summary>
    public static bool IsError(this NotificationType type)
    {
        // The three groups are disjoint, so at most one of IsSuccess, IsWarning and IsError holds
        // for any type; LicenseRemoved and DriverDown count as errors.
        return type is
            NotificationType.GenericError or
            NotificationType.LicenseRemoved or
            NotificationType.ProductExpired or
            NotificationType.LicenseTransferFailure or
            NotificationType.DriverDown or
            NotificationType.LicenseNotSupported or
            NotificationType.LicenseUpdateError or
            NotificationType.RemoteNotUpdatable;
    }

    /// <summary>
    /// To be used with the NotificationType enum only
    /// </summary>
    public static bool IsErrorOrWarning(this NotificationType type)
    {
        // For each of the fourteen types GetText names, this is the same as not IsSuccess, since
        // each of them falls in exactly one group.
        return type.IsError() || type.IsWarning();
    }
}
