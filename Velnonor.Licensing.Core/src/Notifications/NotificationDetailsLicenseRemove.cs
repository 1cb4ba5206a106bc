/*
 * Details for a license-removal notification, holding the affected license model.
 */
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.Core.Notifications
{
    public class NotificationDetailsLicenseRemove : INotificationDetails
    {
        public NotificationLicenseModel Model { get; set; }
    }
}
