/*
 * Code-behind that loads the host license setup XAML; RefreshPage forwards to the view model's
 * Refresh, and it is skipped when DataContext is not a SetupHostLicenseViewModel.
 */
using System.Windows.Controls;
using Velnonor.Licensing.UI.ViewModels.NetworkActivation;

namespace Velnonor.Licensing.UI.Views.Controls.NetworkActivation
{
    /// <summary>
    /// Interaction logic for SetupHostLicenseView.xaml
    /// </summary>
    public partial class SetupHostLicenseView : UserControl
    {
        public SetupHostLicenseView()
        {
            InitializeComponent();
        }

        public void RefreshPage()
        {
            if (DataContext is SetupHostLicenseViewModel viewModel)
            {
                viewModel.Refresh();
            }
        }
    }
}
