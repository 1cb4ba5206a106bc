/*
 * Details for a license-update notification, wrapping the update model.
 */
namespace Velnonor.Licensing.Core.Notifications
{
    public class NotificationDetailsLicenseUpdate : INotificationDetails
    {
        public NotificationLicenseUpdateModel Model { get; set; }
    }
}
