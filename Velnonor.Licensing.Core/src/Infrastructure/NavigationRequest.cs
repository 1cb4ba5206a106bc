/*
 * Mediator message carrying the AppPage to navigate to.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NavigationRequest : IRequest
    {
        public AppPage Page;
    }
}
