/*
 * Code-behind for a WPF user control; the constructor loads the XAML markup and adds no logic of
 * its own.
 */
namespace Velnonor.Licensing.UI.Views.Controls.Activation
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OfflineActivationView.xaml.
    /// </summary>
    public partial class OfflineActivationView : UserControl
    {
        public OfflineActivationView()
        {
            this.InitializeComponent();
        }
    }
}
