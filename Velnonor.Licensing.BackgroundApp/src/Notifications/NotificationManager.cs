/*
 * Stores user notifications through the background app's EF Core context and shows them. Every
 * Create path checks the text, saves one Notification row and then passes the saved entity to the
 * presenter. Expiration notices are deduplicated with ShownExpiration rows keyed by type, license,
 * product and expiration date, so a given warning is created only once. Every read and write on
 * the context runs under one shared lock object, except the shown-expiration lookup. Notifications
 * are pruned once they are 90 calendar days old.
 */
using Velnonor.Licensing.BackgroundApp.Notifications.DataLayer;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Notifications;
using Velnonor.Licensing.Persistence.Repositories;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

namespace Velnonor.Licensing.BackgroundApp.Notifications
{
    internal class NotificationManager : INotificationManager, INotificationRepository
    {
        protected readonly BackgroundAppContext _dbContext;

        /// <summary>
        /// Age in whole calendar days at which PruneNotifications deletes a notification.
        /// </summary>
        private const double _pruningDays = 90;
        private readonly INotificationPresenter _appManager;
        /// <summary>
        /// Lock object for this instance. Every method that touches _dbContext takes it, except
        /// AlreadyShownExpirationNotification.
        /// </summary>
        private object _dbAccess;

        public NotificationManager(BackgroundAppContext context, INotificationPresenter appManager)
        {
            _dbContext = context;
            _appManager = appManager;
            // Creates the tables at construction, so they exist before any query.
            _dbContext.Database.EnsureCreated();
            _dbAccess = new object();
        }

        public System.Collections.Generic.IEnumerable<Notification> GetAll()
        {
            lock (_dbAccess)
                return _dbContext.Notifications.ToList();
        }

        /// <summary>
        /// An empty textData is allowed, since Any is then false; CreateDriverStatus relies on
        /// this. A null textData makes Any throw ArgumentNullException. Any null or empty entry is
        /// rejected before anything is saved.
        /// </summary>
        public Notification Create(NotificationType type, System.Collections.Generic.IEnumerable<string> textData, DateTime date, INotificationDetails details)
        {
            if (textData.Any(x => string.IsNullOrEmpty(x))) throw new ArgumentException("A notification text parameter is null or empty.");

            var notification = new Notification()
            {
                NotificationType = type,
                TextData = textData,
                Date = date,
                Details = details
            };

            lock (_dbAccess)
            {
                _dbContext.Notifications.Add(notification);
                _dbContext.SaveChanges();
            }

            // The presenter is called only after SaveChanges has succeeded, so a failed save shows
            // nothing.
            _appManager.ShowNotification(notification);
            return notification;
        }

        public Notification CreateGenericError(DateTime date, NotificationDetailsError details)
        {
            // The text is the error code followed by the description. If either one is null or
            // empty, Create throws.
            return Create(NotificationType.GenericError, new System.Collections.Generic.List<string> { details.ErrorCode, details.Description }, date, details);
        }

        public Notification CreateGenericError(DateTime date, string content, NotificationDetailsError details)
        {
            return Create(NotificationType.GenericError, new System.Collections.Generic.List<string> { details.ErrorCode, content }, date, details);
        }

        public Notification CreateProduct(NotificationType type, string productName, DateTime date, INotificationDetails details)
        {
            return Create(type, new System.Collections.Generic.List<string> { productName }, date, null);
        }

        public Notification CreateProductExpiration(NotificationType type, string productName, DateTime expirationDate, int productId, string licenseId, NotificationDetailsExpiration details)
        {
            // Other notification types are rejected because the dedup record is only meaningful
            // for these two expiration kinds.
            if (type != NotificationType.ProductIsAboutToExpire && type != NotificationType.ProductExpired)
                throw new ArgumentException("Only ProductIsAboutToExpire and ProductExpired are supported", nameof(type));

            Notification notification = null;
            // Returns null when this exact type, license, product and expiration date was already
            // shown. The DateTime comparison is exact, so a different time of day counts as a new
            // expiration.
            if (!AlreadyShownExpirationNotification(type, licenseId, productId, expirationDate))
            {
                notification = Create(type, new System.Collections.Generic.List<string> { productName, expirationDate.ToString("u") }, DateTime.Now, details);
                // The marker is written only after Create returns. If Create throws, nothing is
                // recorded, and a later call tries again.
                SetAlreadyShownExpirationNotification(type, licenseId, productId, expirationDate);
            }

            return notification;
        }
        public Notification CreateLicense(NotificationType type, string licenseId, DateTime date, INotificationDetails details)
        {
            return Create(type, new System.Collections.Generic.List<string> { licenseId }, date, details);
        }

        public Notification CreateLicenseTransferFailure(string licenseId, DateTime date, INotificationDetails details)
        {
            return Create(NotificationType.LicenseTransferFailure, new System.Collections.Generic.List<string> { licenseId }, date, null);
        }

        public Notification CreateLicenseNotSupportedError(string licenseId, DateTime date, INotificationDetails details)
        {
            return Create(NotificationType.LicenseNotSupported, new System.Collections.Generic.List<string> { licenseId }, date, null);
        }

        public Notification CreateLicenseUpdateError(string licenseId, DateTime date, INotificationDetails details)
        {
            return Create(NotificationType.LicenseUpdateError, new System.Collections.Generic.List<string> { licenseId }, date, null);
        }

        public Notification CreateLicenseRemoteNotUpdatableError(string licenseId, DateTime date, INotificationDetails details)
        {
            return Create(NotificationType.RemoteNotUpdatable, new System.Collections.Generic.List<string> { licenseId }, date, null);
        }

        public Notification CreateDriverStatus(bool alive, DateTime date, INotificationDetails details)
        {
            return Create(alive ? NotificationType.DriverUp : NotificationType.DriverDown, new System.Collections.Generic.List<string>(), date, null);
        }

        public void Remove(int notificationId)
        {
            lock (_dbAccess)
            {
                // An id that matches no row is ignored without an error.
                var notification = _dbContext.Notifications.FirstOrDefault(x => x.Id == notificationId);
                if (notification != null)
                {
                    _dbContext.Notifications.Remove(notification);
                    _dbContext.SaveChanges();
                }
            }
        }

        public void MarkAsRead(int notificationId, bool isRead = true)
        {
            lock (_dbAccess)
            {
                var notification = _dbContext.Notifications.FirstOrDefault(x => x.Id == notificationId);
                if (notification != null)
                {
                    // Passing isRead as false marks the notification as unread again.
                    notification.Read = isRead;
                    _dbContext.SaveChanges();
                }
            }
        }

        public System.Collections.Generic.IEnumerable<int> PruneNotifications()
        {
            lock (_dbAccess)
            {
                // All rows are loaded first and then filtered in memory. Age uses dates only, so
                // the time of day does not matter. For example, a notification from 90 days before
                // today has TotalDays of 90 and is removed; one from 89 days ago is kept.
                var toBeRemoved = _dbContext.Notifications.ToList().Where(x => (DateTime.Today - x.Date.Date).TotalDays >= _pruningDays);
                // This Select is deferred, so the ids are produced when the caller enumerates the
                // result, by re-running the filter over the loaded list.
                var ids = toBeRemoved.Select(x => x.Id);

                _dbContext.RemoveRange(toBeRemoved);
                _dbContext.SaveChanges();
                return ids;
            }
        }

        public void Clear()
        {
            lock (_dbAccess)
            {
                // Removes every notification row. ShownExpiration rows stay, so expiration
                // warnings already shown are not shown again.
                _dbContext.RemoveRange(_dbContext.Notifications);
                _dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Records that an expiration notice was shown, so AlreadyShownExpirationNotification finds
        /// it on later calls.
        /// </summary>
        private void SetAlreadyShownExpirationNotification(NotificationType notificationType, string licenseId, int productId, DateTime expirationDate)
        {
            var alreadyWarned = new ShownExpiration
            {
                NotificationType = notificationType,
                LicenseId = licenseId,
                ProductId = productId,
                ExpirationDate = expirationDate
            };

            lock (_dbAccess)
            {
                _dbContext.ShownExpirations.Add(alreadyWarned);
                _dbContext.SaveChanges();
            }
        }

        private bool AlreadyShownExpirationNotification(NotificationType notificationType, string licenseId, int productId, DateTime expirationDate)
        {
            // Runs without taking _dbAccess, and all four key values must match exactly.
            return _dbContext.ShownExpirations.Any(x => x.NotificationType == notificationType && x.LicenseId == licenseId && x.ProductId == productId && x.ExpirationDate == expirationDate);
        }
    }
}
