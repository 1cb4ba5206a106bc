/*
 * The hard-lock key step of the licensing wizard. On load it fills the instruction text with the
 * application name from its WizardViewModel. Its Refresh, Back and Close handlers re-raise
 * matching events with the original sender and arguments, and Refresh first starts the view
 * model's RefreshLicenseAvailabilityCommand.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.Ux.Views.HardLockKeyValidationWorkflow
{
    public partial class HardLockKeyActivationControl : UserControl
    {
        public HardLockKeyActivationControl()
        {
            Loaded += OnControlLoaded;
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            // The DataContext must already be a WizardViewModel when Loaded fires; a null or
            // different DataContext throws here.
            var productName = ((ViewModels.WizardViewModel)DataContext).ApplicationName;
            InsertHardLockKeyInstruction.Text = String.Format(Velnonor.Licensing.Ux.Properties.Resources.LicensingWizard_InsertHardLockKeyInstruction, productName);
        }

        public event EventHandler RefreshButtonClicked;
        public event EventHandler BackButtonClicked;
        public event EventHandler CloseButtonClicked;

        private void OnRefreshButtonClicked(object sender, EventArgs e)
        {
            ((ViewModels.WizardViewModel)DataContext).RefreshLicenseAvailabilityCommand.ExecuteAsync(null);

            // The command's task is not awaited, so RefreshButtonClicked fires while the refresh
            // may still be running.
            if (RefreshButtonClicked != null)
            {
                RefreshButtonClicked(sender, e);
            }
        }

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            if (BackButtonClicked != null)
            {
                BackButtonClicked(sender, e);
            }
        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            if (CloseButtonClicked != null)
            {
                CloseButtonClicked(sender, e);
            }
        }
    }
}
