/*
 * Request that carries one Notification for its handler to add.
 */
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class AddNotificationRequest : IRequest
    {
        public Notification Notification { get; set; }
    }
}
