/*
 * Empty notification details type with no data. It is declared outside any namespace.
 */
using Velnonor.Licensing.Core.Notifications;

public class NotificationDetailsUpdateDenied : INotificationDetails
{
}
