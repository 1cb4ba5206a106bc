/*
 * Code-behind that loads the client license setup XAML; RefreshPage refreshes the view model and
 * does nothing unless DataContext is a SetupClientLicenseViewModel.
 */
using System.Windows.Controls;
using Velnonor.Licensing.UI.ViewModels.NetworkActivation;

namespace Velnonor.Licensing.UI.Views.Controls.NetworkActivation
{
    public partial class SetupClientLicenseView : UserControl
    {
        public SetupClientLicenseView()
        {
            InitializeComponent();
        }

        public void RefreshPage()
        {
            if (DataContext is SetupClientLicenseViewModel viewModel)
            {
                viewModel.Refresh();
            }
        }
    }
}
