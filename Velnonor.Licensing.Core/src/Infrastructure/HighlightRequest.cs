/*
 * A request naming an element to highlight, the highlight method, and whether to scroll to it.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class HighlightRequest : IRequest
    {
        public string ElementToHighlight;

        public HighlightMethod HighlightMethod;

        public bool ScrollToElement;
    }
}
