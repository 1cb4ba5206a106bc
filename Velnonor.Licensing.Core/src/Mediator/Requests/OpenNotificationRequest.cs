/*
 * Request that identifies one notification by its integer id.
 */
namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class OpenNotificationRequest : IRequest
    {
        public int NotificationId { get; set; }
    }
}
