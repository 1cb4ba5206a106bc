/*
 * Declares Handler, the delegate type Mediator stores per request type. It takes an IRequest.
 */
namespace Velnonor.Licensing.Core.Mediator
{
    public class RequestDelegate
    {
        public delegate void Handler(IRequest handler);
    }
}
