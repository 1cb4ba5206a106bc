using System;
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.Ux.Views.ProductKeyValidationWorkflow
{
    /// <summary>
    /// Interaction logic for OfflineWebPortalActivationStepThreeControl.xaml
    /// </summary>
    public partial class OfflineWebPortalActivationStepThreeControl : UserControl
    {
        /// <summary>
        /// Raised with the Next button as sender; the button is enabled only once the view model
        /// has applied a V2C (V2CValidated), so the host moves on with the licence imported.
        /// </summary>
        public event EventHandler NextButtonClicked;

        public event EventHandler BackButtonClicked;

        /// <summary>
        /// Raised when the user asks to import the returned V2C licence file; the control only
        /// forwards the click and reads no file itself.
        /// </summary>
        public event EventHandler V2CButtonClicked;

        public event EventHandler CloseButtonClicked;

        public OfflineWebPortalActivationStepThreeControl()
        {
            // Subscribed before InitializeComponent so the handler is attached whatever the XAML
            // does while loading.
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

        private void OnV2CButtonClicked(object sender, EventArgs e)
        {
            V2CButtonClicked?.Invoke(sender, e);
        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            CloseButtonClicked?.Invoke(sender, e);
        }
    }
}
