/*
 * Mediator message carrying a license id and its LicenseUpdateStatus.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class LicenseStatusRequest : IRequest
    {
        public string LicenseId { get; set; }
        public LicenseUpdateStatus Status { get; set; }
    }
}
