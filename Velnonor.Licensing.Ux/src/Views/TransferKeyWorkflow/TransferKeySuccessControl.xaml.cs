/*
 * Shows the page after a successful key transfer; its load handler does nothing, and Close and
 * Back only re-raise events with the original sender and arguments so the wizard that owns the
 * control decides what happens next.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.ViewModels;

namespace Velnonor.Licensing.Ux.Views.TransferKeyWorkflow
{
    /// <summary>
    /// Interaction logic for TransferKeySuccessControl.xaml
    /// </summary>
    public partial class TransferKeySuccessControl
    {
        public TransferKeySuccessControl()
        {
            Loaded += OnControlLoaded;
            InitializeComponent();
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {

        }

        private void OnCloseButtonClicked(object sender, EventArgs e)
        {
            CloseButtonClicked?.Invoke(sender, e);
        }

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            BackButtonClicked?.Invoke(sender, e);
        }

        public event EventHandler CloseButtonClicked;
        public event EventHandler BackButtonClicked;
    }
}
