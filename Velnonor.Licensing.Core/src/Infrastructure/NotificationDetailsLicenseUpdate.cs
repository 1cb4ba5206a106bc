/*
 * Notification details holding a license's added, updated and removed products.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NotificationDetailsLicenseUpdate : INotificationDetails
    {
        public NotificationLicenseUpdateModel Model { get; set; }
    }
}
