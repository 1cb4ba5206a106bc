/*
 * Notification details holding the license model that was added.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NotificationDetailsLicenseAdded : INotificationDetails
    {
        public NotificationLicenseModel Model { get; set; }
    }
}
