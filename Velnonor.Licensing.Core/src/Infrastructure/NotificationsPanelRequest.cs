/*
 * Mediator message asking to open or close the notifications panel.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NotificationsPanelRequest : IRequest
    {
        public bool Open { get; set; }
    }
}
