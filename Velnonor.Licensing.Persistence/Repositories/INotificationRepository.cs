/*
 * Operations on stored notifications, addressed by integer id; RepositoryFactory hands out the
 * registered INotificationManager cast to this interface.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.Persistence.Repositories
{
    /// <summary>
    /// The notifications the License Manager shows.
    /// </summary>
    public interface INotificationRepository
    {
        IEnumerable<Notification> GetAll();

        void MarkAsRead(int notificationId, bool isRead = true);

        void Remove(int notificationId);

        void Clear();

        Notification CreateGenericError(DateTime date, string content, NotificationDetailsError details);
    }
}
