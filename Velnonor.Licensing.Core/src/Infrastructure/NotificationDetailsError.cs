/*
 * Error details for a notification: code, description and additional information, all as free
 * text.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NotificationDetailsError : INotificationDetails
    {
        public string ErrorCode { get; set; }
        public string Description { get; set; }
        public string AdditionalInformation { get; set; }
    }
}
