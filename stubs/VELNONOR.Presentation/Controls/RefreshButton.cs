// Stand-in for VELNONOR.Presentation.Controls.RefreshButton (the maker's WPF control library, not
// served): a button that shows a refresh glyph unless given other content.
using System.Windows.Controls;

namespace VELNONOR.Presentation.Controls
{
    public class RefreshButton : Button
    {
        public RefreshButton()
        {
            Content = "\u21BB";
        }
    }
}
