/*
 * Code-behind for the success page of offline email activation. It exposes Next, Back, C2V and
 * Close events and raises each one from its matching private handler, passing along the sender and
 * arguments it received.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.Ux.Views.ProductKeyValidationWorkflow
{
    public partial class OfflineEmailActivationSuccessControl : UserControl
    {
        public event EventHandler NextButtonClicked;

        public event EventHandler BackButtonClicked;

        public event EventHandler C2VButtonClicked;

        public event EventHandler CloseButtonClicked;

        public OfflineEmailActivationSuccessControl()
        {
            Loaded += OnControlLoaded;
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
        }
        
        /// <summary>
        /// Raises NextButtonClicked only when a handler is attached; with no subscriber the click
        /// goes no further than this method.
        /// </summary>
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
    }
}
