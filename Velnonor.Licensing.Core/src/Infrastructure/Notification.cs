/*
 * One notification entry holding its type, text lines, optional details and a read flag. The
 * constructor starts it with an empty text list and stamps Date with the local time.
 */
using System;
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class Notification
    {
        public Notification()
        {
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
