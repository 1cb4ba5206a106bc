/*
 * Pairs a license id and product id with a notification type and an expiration date, plus its own
 * id.
 */
using System;
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.Core.Notifications
{
    public class ShownExpiration
    {
        public int Id { get; set; }

        public string LicenseId { get; set; }

        public int ProductId { get; set; }

        public NotificationType NotificationType { get; set; }

        public DateTime ExpirationDate { get; set; }
    }
}
