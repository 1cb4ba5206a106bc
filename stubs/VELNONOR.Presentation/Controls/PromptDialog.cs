// Stand-in for VELNONOR.Presentation.Controls.PromptDialog (the maker's WPF control library, not
// served): a dialog that asks or tells the user something; it also opens on its own, without owner.
namespace VELNONOR.Presentation.Controls
{
    public class PromptDialog : Dialog
    {
        public PromptDialog()
        {
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            Topmost = true;
        }
    }
}
