/*
 * Request naming an element to highlight, how to highlight it, and whether to scroll there.
 */
namespace Velnonor.Licensing.Core.Mediator.Requests
{
    public class HighlightRequest : IRequest
    {
        public string ElementToHighlight;
        public HighlightMethod HighlightMethod;
        public bool ScrollToElement;
    }
}
