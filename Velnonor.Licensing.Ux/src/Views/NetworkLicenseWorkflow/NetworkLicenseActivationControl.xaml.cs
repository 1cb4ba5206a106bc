/*
 * The network license step of the wizard. On load it subscribes to the WizardViewModel's
 * activation events and fills the instruction with the application name. Back and Close clicks,
 * and successful activations reported by the view model, are re-raised as this control's events
 * with their original sender and arguments.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.Ux.Views.NetworkLicenseWorkflow
{
    public partial class NetworkLicenseActivationControl : UserControl
    {
        public NetworkLicenseActivationControl()
        {
            // Subscribed before InitializeComponent; the handler runs once the control is loaded,
            // by which point DataContext is expected to be set.
            Loaded += OnControlLoaded;
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            // The DataContext must be a WizardViewModel by now; a null or different object throws
            // on this line.
            var dataContext = (ViewModels.WizardViewModel)DataContext;
            // The Next button runs the view model's server search (NetworkLicenseCommand); only a
            // successful activation is passed on as NextButtonClicked, so the host moves forward.
            dataContext.NetworkLicenseProductActivated += OnNextButtonClicked;
            dataContext.NetworkLicenseProductActivationFailed += OnNetworkLicenseProductActivationFailed;

            var productName = dataContext.ApplicationName;
            NetworkLicenseInstruction.Text = String.Format(Velnonor.Licensing.Ux.Properties.Resources.LicensingWizard_NetworkLicenseInstruction, productName);
        }

        public event EventHandler NextButtonClicked;
        public event EventHandler BackButtonClicked;
        public event EventHandler CloseButtonClicked;

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            if (BackButtonClicked != null)
            {
                BackButtonClicked(sender, e);
            }
        }

        /// <summary>
        /// Raised by the view model's NetworkLicenseProductActivated event, so the sender is
        /// whatever the view model passes.
        /// </summary>
        private void OnNextButtonClicked(object sender, EventArgs e)
        {
            if (NextButtonClicked != null)
            {
                NextButtonClicked(sender, e);
            }
        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            if (CloseButtonClicked != null)
            {
                CloseButtonClicked(sender, e);
            }
        }

        private void OnNetworkLicenseProductActivationFailed(object sender, EventArgs e)
        {
            
        }
    }
}
