/*
 * Mediator message pairing a license id with a LicenseUpdateResultStatus outcome.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class LicenseUpdateFinishedRequest : IRequest
    {
        public string LicenseId { get; set; }
        public LicenseUpdateResultStatus UpdateResult { get; set; }
    }
}
