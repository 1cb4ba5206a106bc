// Stand-in for VELNONOR.Presentation.Controls.Dialog (the maker's WPF control library, not served):
// a window shown over its owner, sized to its content, without a taskbar entry.
namespace VELNONOR.Presentation.Controls
{
    public class Dialog : System.Windows.Window
    {
        public Dialog()
        {
            ShowInTaskbar = false;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            ResizeMode = System.Windows.ResizeMode.NoResize;
        }
    }
}
