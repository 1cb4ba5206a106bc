/*
 * Details type with no data; the type alone identifies the notification.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NotificationDetailsUpdateDenied : INotificationDetails
    {
    }
}
