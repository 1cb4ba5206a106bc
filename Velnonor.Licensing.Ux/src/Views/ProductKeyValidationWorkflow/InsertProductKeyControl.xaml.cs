/*
 * Builds the wizard page where the user types a product key, with the application name filled into
 * its instructions and Next kept disabled until the key box holds text. When Next is clicked, the
 * key held by the WizardViewModel is checked only for format: a valid key raises
 * NextButtonClicked, an invalid one shows a warning and the page stays. Back, Close and the
 * no-internet link only re-raise their own events, so the wizard that owns this control decides
 * where to go next.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Ux.Helpers;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.ViewModels;

namespace Velnonor.Licensing.Ux.Views.ProductKeyValidationWorkflow
{
    /// <summary>
    /// Interaction logic for InsertProductKeyControl.xaml
    /// </summary>
    public partial class InsertProductKeyControl
    {
        public InsertProductKeyControl()
        {
            Loaded += OnControlLoaded;
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already be a WizardViewModel when the control loads; otherwise the
            // cast throws.
            var appName = ((WizardViewModel)DataContext).ApplicationName;

            // The instructions text has two placeholders, and both receive the same application
            // name.
            ProductKeyInstructions.Text = string.Format(Properties.Resources.LicensingWizard_ProductKeyInstructions, appName, appName);

            // The handler is attached only after load and Next is then turned off, so the button
            // stays disabled until the user types into the key box.
            ProductKey.TextChanged += OnProductKeyTextChanged;
            NextButton.IsEnabled = false;
        }

        private void OnBackButtonClick(object sender, RoutedEventArgs e)
        {
            BackButtonClicked?.Invoke(this, e);
        }

        private void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            // The warning is hidden first so that a key which passes after an earlier failure no
            // longer shows the old message.
            WrongKeyWarning.Visibility = Visibility.Collapsed;
            // The key comes from the view model, not straight from the text box, and only its
            // format is tested here.
            if (ProductKeyValidationHelper.ValidateProductKeyFormat(((WizardViewModel)DataContext).ProductKey)) NextButtonClicked?.Invoke(this, e);
            else
            {
                WrongKeyWarning.Visibility = Visibility.Visible;
            }
        }

        private void OnNoInternetLinkClick(object sender, RoutedEventArgs e)
        {
            NoInternetLinkClicked?.Invoke(this, e);
        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            // The sender is the inner element that raised the close, not this control, unlike Back
            // and Next.
            CloseButtonClicked?.Invoke(sender, e);
        }

        public event EventHandler BackButtonClicked;
        public event EventHandler NextButtonClicked;
        public event EventHandler NoInternetLinkClicked;
        public event EventHandler CloseButtonClicked;

        private void OnProductKeyTextChanged(object sender, TextChangedEventArgs e)
        {
            // Any non-empty text, even one space, enables Next; the format check happens only when
            // Next is clicked.
            NextButton.IsEnabled = !string.IsNullOrEmpty(((TextBox)sender).Text);
        }
    }
}
