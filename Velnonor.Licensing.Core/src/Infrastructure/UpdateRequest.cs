/*
 * Mediator message naming a license by its id for an update.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class UpdateRequest : IRequest
    {
        public string LicenseId { get; set; }
    }
}
