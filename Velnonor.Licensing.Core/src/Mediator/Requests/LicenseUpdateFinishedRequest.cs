/*
 * Request reporting a license id together with the LicenseUpdateResultStatus of its update.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class LicenseUpdateFinishedRequest : IRequest
    {
        public string LicenseId { get; set; }

        public LicenseUpdateResultStatus UpdateResult { get; set; }
    }
}
