using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Ux.ViewModels
{
    /// <summary>
    /// SelectTrialProductViewModel
    /// </summary>
    public class SelectTrialProductViewModel : IDisposable
    {
        private IEnumerable<LicenseProduct> _products;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectTrialProductViewModel" /> class.
        /// </summary>
        /// <param name="products">The products.</param>
        /// <param name="title">The title.</param>
        public SelectTrialProductViewModel(IEnumerable<LicenseProduct> products, string title)
        {
            OkCommand = new RelayCommand(OkCommandHandler, CanClickOk);
            CancelCommand = new RelayCommand(CancelCommandHandler, CanCancel);
            // Shares CanClickOk, so the license manager link is available whenever Ok is.
            OpenLicenseManagerCommand = new RelayCommand(OpenLicenseManager, CanClickOk);
            Title = title;
            _products = products;
            ProductItems = new ObservableCollection<string>();
            FillProductList();
            // Throws if the product sequence is empty, because the first item is read without a
            // check; the first product is preselected.
            SelectedItem = ProductItems[0];
            // Set in the constructor with no change notification, so the link is shown from the
            // start.
            this.ManagerLinkVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets the product items.
        /// </summary>
        /// <value>The product items.</value>
        public ObservableCollection<string> ProductItems { get; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public string SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the ok command.
        /// </summary>
        /// <value>The ok command.</value>
        public RelayCommand OkCommand { get; set; }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public RelayCommand CancelCommand { get; set; }

        /// <summary>
        /// Gets or sets the open license manager command.
        /// </summary>
        /// <value>The open license manager command.</value>
        public RelayCommand OpenLicenseManagerCommand { get; set; }

        /// <summary>
        /// Gets or sets the dialog result.
        /// </summary>
        /// <value>The result.</value>
        public OkCancelDialogResult DialogResult { get; private set; }

        /// <summary>
        /// Gets or sets the manager link visibility.
        /// </summary>
        /// <value>The manager link visibility.</value>
        public Visibility ManagerLinkVisibility { get; set; }

        /// <summary>
        /// Handles the Click event of the CancelCommand control.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void CancelCommandHandler(object obj)
        {
            this.DialogResult = OkCancelDialogResult.Cancel;
            CloseWindow(obj);
        }

        /// <summary>
        /// Handles the Click event of the OkCommand control.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OkCommandHandler(object obj)
        {
            this.DialogResult = OkCancelDialogResult.Ok;
            CloseWindow(obj);
        }

        private void OpenLicenseManager(object obj)
        {
            // ManageLicenses is a separate result from Ok and Cancel, so the caller has to handle
            // it on its own.
            this.DialogResult = OkCancelDialogResult.ManageLicenses;
            CloseWindow(obj);
        }

        /// <summary>
        /// Determines whether this instance [can cancel] the specified arg.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        /// <c>true</c> if this instance [can cancel] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanCancel(object arg)
        {
            return true;
        }

        /// <summary>
        /// Determines whether this instance [can click ok] the specified arg.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        /// <c>true</c> if this instance [can click ok] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanClickOk(object arg)
        {
            return true;
        }

        /// <summary>
        /// Clears the product list.
        /// </summary>
        private void ClearProductList()
        {
            ProductItems.Clear();
        }

        /// <summary>
        /// Fills the product list.
        /// </summary>
        private void FillProductList()
        {
            // Names only; SelectedItem is a name string, and the caller has to match it back to a
            // product by name.
            foreach (var product in _products)
            {
                ProductItems.Add(product.Name);
            }
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void CloseWindow(object obj)
        {
            var window = obj as System.Windows.Window;
            if (window != null)
            {
                window.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // A second Dispose returns at once; the flag is the only state this class keeps for
            // disposal.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
            }

            _disposed = true;
        }
    }
}
