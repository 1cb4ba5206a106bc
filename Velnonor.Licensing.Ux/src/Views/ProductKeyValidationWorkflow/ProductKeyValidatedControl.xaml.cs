/*
 * Code-behind for the page shown once a product key is validated. Its one action, Close, is
 * relayed as CloseButtonClicked with the original sender and arguments, and nothing is raised when
 * no handler is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velnonor.Licensing.Ux.Views.ProductKeyValidationWorkflow
{
    /// <summary>
    /// Interaction logic for ProductKeyValidatedControl.xaml
    /// </summary>
    public partial class ProductKeyValidatedControl : UserControl
    {
        public event EventHandler CloseButtonClicked;

        public ProductKeyValidatedControl()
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
    }
}
