/*
 * Request carrying the AppPage to navigate to, held in a public field.
 */
namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class NavigationRequest : IRequest
    {
        public AppPage Page;
    }
}
