/*
 * Code-behind for the network configuration view that only loads its XAML.
 */
using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls.NetworkActivation
{
    public partial class NetworkConfigurationView : UserControl
    {
        public NetworkConfigurationView()
        {
            InitializeComponent();
        }
    }
}
