/*
 * The network license success screen, whose only behavior is re-raising Close and Back clicks as
 * CloseButtonClicked and BackButtonClicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.Ux.Views.NetworkLicenseWorkflow
{
    public partial class NetworkLicenseActivationSuccessControl : UserControl
    {
        public NetworkLicenseActivationSuccessControl()
        {
            Loaded += OnControlLoaded;
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            
        }

        public event EventHandler CloseButtonClicked;

        /// <summary>
        /// The sender and arguments are passed on unchanged, so handlers receive the inner element
        /// that raised the click, not this control.
        /// </summary>
        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            if (CloseButtonClicked != null)
            {
                CloseButtonClicked(sender, e);
            }
        }

        public event EventHandler BackButtonClicked;

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            if (BackButtonClicked != null)
            {
                BackButtonClicked(sender, e);
            }
        }
    }
}
