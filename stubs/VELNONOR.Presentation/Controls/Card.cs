// Stand-in for VELNONOR.Presentation.Controls.Card (the maker's WPF control library, not served):
// a content card that raises Click when clicked, as a button does; it shows its content plainly.
using System.Windows.Controls.Primitives;

namespace VELNONOR.Presentation.Controls
{
    public class Card : ButtonBase
    {
    }
}
