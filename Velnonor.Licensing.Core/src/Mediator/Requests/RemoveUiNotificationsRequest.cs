/*
 * Request carrying the ids of the notifications to remove from the UI.
 */
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class RemoveUiNotificationsRequest : IRequest
    {
        public IEnumerable<int> Ids { get; set; }
    }
}
