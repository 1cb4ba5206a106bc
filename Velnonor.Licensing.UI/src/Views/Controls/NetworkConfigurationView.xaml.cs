using System.Windows.Controls;

namespace Velnonor.Licensing.UI.Views.Controls;

/// <summary>
/// Interaction logic for NetworkConfigurationView.xaml
/// </summary>
public partial class NetworkConfigurationView : UserControl
{
    public NetworkConfigurationView()
    {
        // Loads the view from XAML.
        this.InitializeComponent();
    }
}
