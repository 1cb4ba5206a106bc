/*
 * Details for a license-added notification, holding the affected license model.
 */
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.Core.Notifications
{
    public class NotificationDetailsLicenseAdded : INotificationDetails
    {
        public NotificationLicenseModel Model { get; set; }
    }
}
