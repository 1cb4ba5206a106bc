// Stand-in for VELNONOR.Presentation.Controls.ToggleSwitch (the maker's WPF control library, not
// served): an on/off switch, checked when on.
using System.Windows.Controls.Primitives;

namespace VELNONOR.Presentation.Controls
{
    public class ToggleSwitch : ToggleButton
    {
    }
}
