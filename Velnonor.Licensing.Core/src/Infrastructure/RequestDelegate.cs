/*
 * Holds the handler signature that Mediator stores for each request type.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class RequestDelegate
    {
        public delegate void Handler(IRequest request);
    }
}
