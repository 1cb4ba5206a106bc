/*
 * Details for an error notification, with code, description and extra information strings.
 */
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.Core.Notifications
{
    public class NotificationDetailsError : INotificationDetails
    {
        public string ErrorCode { get; set; }

        public string Description { get; set; }

        public string AdditionalInformation { get; set; }
    }
}
