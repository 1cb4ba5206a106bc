/*
 * Notification details holding the license model that was removed.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NotificationDetailsLicenseRemove : INotificationDetails
    {
        public NotificationLicenseModel Model { get; set; }
    }
}
