/*
 * Shows the offline activation page, whose instructions have the WizardViewModel's application
 * name filled in when the control loads. The web portal, email, Back and Close buttons only
 * re-raise matching public events, passing along the inner sender and arguments, so the wizard
 * that listens to them chooses what each one does.
 */
using System;
using System.Windows;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.ViewModels;

namespace Velnonor.Licensing.Ux.Views.ProductKeyValidationWorkflow
{
    /// <summary>
    /// Interaction logic for OfflineActivationControl.xaml
    /// </summary>
    public partial class OfflineActivationControl
    {
        public OfflineActivationControl()
        {
            Loaded += OnControlLoaded;
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            // DataContext must be a WizardViewModel by the time Loaded fires; any other value
            // makes the cast throw.
            var appName = ((WizardViewModel)DataContext).ApplicationName;
            
            // The resource text has one placeholder, which is filled with the application name.
            OfflineActivationInstructions.Text = string.Format(Properties.Resources.LicensingWizard_OfflineActivationInstructions, appName);
            
        }

        private void OnWebPortalButtonClicked(object sender, EventArgs e)
        {
            // No work is done here; the event is forwarded with the original sender so listeners
            // see which element was clicked.
            WebPortalButtonClicked?.Invoke(sender, e);
        }

        private void OnEmailButtonClicked(object sender, EventArgs e)
        {
            EmailButtonClicked?.Invoke(sender, e);
        }

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            BackButtonClicked?.Invoke(sender, e);
        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            CloseButtonClicked?.Invoke(sender, e);
        }

        public event EventHandler WebPortalButtonClicked;
        public event EventHandler EmailButtonClicked;
        public event EventHandler BackButtonClicked;
        public event EventHandler CloseButtonClicked;
    }
}
