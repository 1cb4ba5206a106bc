/*
 * Marker request with no data. Its type alone selects the handler.
 */
namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class ShowMainWindowRequest : IRequest
    {
    }
}
