/*
 * Code-behind for a WPF user control whose only code is the constructor loading its XAML layout.
 */
namespace Velnonor.Licensing.UI.Views.Controls.Activation
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OnlineActivationView.xaml.
    /// </summary>
    public partial class OnlineActivationView : UserControl
    {
        public OnlineActivationView()
        {
            this.InitializeComponent();
        }
    }
}
