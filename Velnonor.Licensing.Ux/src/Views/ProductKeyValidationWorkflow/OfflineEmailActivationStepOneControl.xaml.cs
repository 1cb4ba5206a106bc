/*
 * Code-behind for the first step of offline email activation: it turns the page's clicks into four
 * public events, Next, Back, C2V and Close, which the host page subscribes to in order to move the
 * wizard. Each private handler only relays a click and passes on the sender and arguments it
 * received.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.Ux.Views.ProductKeyValidationWorkflow
{
    /// <summary>
    /// Interaction logic for OfflineEmailActivationStepOneControl.xaml
    /// </summary>
    public partial class OfflineEmailActivationStepOneControl : UserControl
    {
        /// <summary>
        /// Raised with the clicked element as sender, not this control, and skipped by the
        /// null-conditional call when nothing is subscribed.
        /// </summary>
        public event EventHandler NextButtonClicked;

        public event EventHandler BackButtonClicked;

        public event EventHandler C2VButtonClicked;

        public event EventHandler CloseButtonClicked;

        public OfflineEmailActivationStepOneControl()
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
    }
}
