/*
 * Request that pairs a license id with a LicenseUpdateStatus.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class LicenseStatusRequest : IRequest
    {
        public string LicenseId { get; set; }

        public LicenseUpdateStatus Status { get; set; }
    }
}
