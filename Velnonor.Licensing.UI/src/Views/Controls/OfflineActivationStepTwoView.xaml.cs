/*
 * Code-behind for the second offline activation step that loads its XAML and handles hyperlink
 * navigation requests.
 */
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Velnonor.Licensing.UI.Views.Controls
{
    /// <summary>
    /// Interaction logic for OfflineActivationStepTwoView.xaml
    /// </summary>
    public partial class OfflineActivationStepTwoView : UserControl
    {
        public OfflineActivationStepTwoView()
        {
            InitializeComponent();
        }

        private void OnNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The request is marked handled without opening its target.
            e.Handled = true;
        }
    }
}
