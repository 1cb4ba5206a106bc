/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content.
 */
namespace Velnonor.Licensing.UI.Views.Controls.Activation
{
    using System.Windows.Controls;

    public partial class ActivationView : UserControl
    {
        public ActivationView()
        {
            this.InitializeComponent();
        }
    }
}
