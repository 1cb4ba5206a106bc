/*
 * Code-behind for the second step of offline web portal activation. It relays Next, Back, C2V and
 * Close clicks to public events for the host page. When the page's hyperlink asks to navigate, it
 * opens the activation link that the wizard view model supplies.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace Velnonor.Licensing.Ux.Views.ProductKeyValidationWorkflow
{
    /// <summary>
    /// Interaction logic for OfflineWebPortalActivationStepTwoControl.xaml
    /// </summary>
    public partial class OfflineWebPortalActivationStepTwoControl : UserControl
    {
        public event EventHandler NextButtonClicked;

        public event EventHandler BackButtonClicked;

        public event EventHandler C2VButtonClicked;

        public event EventHandler CloseButtonClicked;

        public OfflineWebPortalActivationStepTwoControl()
        {
            Loaded += OnControlLoaded;
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void OnNextButtonClicked(object sender, EventArgs e)
        {
            NextButtonClicked?.Invoke(sender, e);
        }

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            BackButtonClicked?.Invoke(sender, e);
        }

        private void OnC2VButtonClicked(object sender, EventArgs e)
        {
            C2VButtonClicked?.Invoke(sender, e);
        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            CloseButtonClicked?.Invoke(sender, e);
        }

        /// <summary>
        /// DataContext must be a WizardViewModel, or the as-cast gives null and reading
        /// WebPortalActivationLink throws.
        /// </summary>
        private void OnNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the shell open the link with the program registered for its
            // scheme, such as the default browser for a web address.
            Process.Start(new ProcessStartInfo((DataContext as ViewModels.WizardViewModel).WebPortalActivationLink) { UseShellExecute = true });
            // Marks the request as handled so the hyperlink's own navigation does not go ahead.
            e.Handled = true;
        }
    }
}
