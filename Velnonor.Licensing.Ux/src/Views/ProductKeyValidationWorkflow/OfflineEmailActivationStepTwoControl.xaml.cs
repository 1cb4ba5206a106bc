/*
 * Code-behind for the second step of offline email activation. It relays Next, Back, C2V and Close
 * clicks to public events for the host page. When the page's hyperlink asks to navigate, it opens
 * the user's mail handler with a message built from the wizard view model's address and the
 * resource strings for subject and body.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Velnonor.Licensing.Ux.Views.ProductKeyValidationWorkflow
{
    /// <summary>
    /// Interaction logic for OfflineEmailActivationStepTwoControl.xaml
    /// </summary>
    public partial class OfflineEmailActivationStepTwoControl : UserControl
    {
        public event EventHandler NextButtonClicked;

        public event EventHandler BackButtonClicked;

        public event EventHandler C2VButtonClicked;

        public event EventHandler CloseButtonClicked;
        public OfflineEmailActivationStepTwoControl()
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
        /// DataContext must be a WizardViewModel, or the as-cast gives null and reading the
        /// property throws. The pieces are joined as they are, so address a@b, subject S and body B
        /// give mailto:a@b?subject=S&amp;body=B.
        /// </summary>
        private void OnNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute hands the mailto URI to the shell, which opens it with the default
            // mail handler.
            Process.Start(new ProcessStartInfo("mailto:" + (DataContext as ViewModels.WizardViewModel).TrialActivationEmail + "?subject=" + Properties.Resources.LicensingWizard_EmailSubject + "&body=" + Properties.Resources.LicensingWizard_EmailBody) { UseShellExecute = true });
            // Marks the request as handled so the hyperlink's own navigation does not go ahead.
            e.Handled = true;  
        }
    }
}
