/*
 * Declares a notification manager with a generic Create and typed factories for product,
 * expiration, licence, driver-status and error notifications, each returning a Notification.
 * Existing notifications are listed with GetAll and addressed by integer id for removal or read
 * state. PruneNotifications and Clear handle bulk removal.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public interface INotificationManager
    {
        IEnumerable<Notification> GetAll();
        Notification Create(NotificationType type, IEnumerable<string> textData, DateTime date, INotificationDetails details);
        Notification CreateGenericError(DateTime date, NotificationDetailsError details);
        Notification CreateProduct(NotificationType type, string productName, DateTime date, INotificationDetails details);
        /// <summary>
        /// Unlike CreateProduct, this factory also takes the product id and licence id and needs
        /// NotificationDetailsExpiration details.
        /// </summary>
        Notification CreateProductExpiration(NotificationType type, string productName, DateTime expirationDate, int productId, string licenseId, NotificationDetailsExpiration details);
        Notification CreateLicense(NotificationType type, string licenseId, DateTime date, INotificationDetails details);
        Notification CreateLicenseTransferFailure(string licenseId, DateTime date, INotificationDetails details);
        Notification CreateLicenseRemoteNotUpdatableError(string licenseId, DateTime date, INotificationDetails details);
        Notification CreateLicenseNotSupportedError(string licenseId, DateTime date, INotificationDetails details);
        Notification CreateLicenseUpdateError(string licenseId, DateTime date, INotificationDetails details);
        Notification CreateDriverStatus(bool alive, DateTime date, INotificationDetails details);
        void Remove(int notificationId);
        /// <summary>
        /// isRead defaults to true, so a call with only the id passes true.
        /// </summary>
        void MarkAsRead(int notificationId, bool isRead = true);
        IEnumerable<int> PruneNotifications();
        void Clear();
    }
}
