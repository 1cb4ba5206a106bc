/*
 * Record of an expiration notice: the license and product it concerned, its notification type and
 * the expiration date.
 */
using System;

namespace Velnonor.Licensing.Core.Infrastructure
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
