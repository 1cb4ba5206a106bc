/*
 * Request that names one license by its id.
 */
namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class UpdateRequest : IRequest
    {
        public string LicenseId { get; set; }
    }
}
