/*
 * One notification entry: id, type, text lines, timestamp, read flag and optional type-specific
 * details.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Notifications
{
    public class Notification
    {
        public Notification()
        {
            // TextData starts as an empty list, not null, and Date is the local time of
            // construction. Read starts false.
            TextData = new List<string>();
            Date = DateTime.Now;
        }
        public int Id { get; set; }

        public NotificationType NotificationType { get; set; }

        public IEnumerable<string> TextData { get; set; }

        public DateTime Date { get; set; }

        public bool Read { get; set; }

        public INotificationDetails Details { get; set; }
    }
}
