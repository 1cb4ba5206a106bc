using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Ux.ViewModels
{
    /// <summary>
    /// ProductOrderViewModel
    /// </summary>
    public class ProductOrderViewModel : IDisposable
    {
        private IEnumerable<LicenseProduct> _products;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductOrderViewModel"/> class.
        /// </summary>
        /// <param name="products">The products.</param>
        public ProductOrderViewModel(IEnumerable<LicenseProduct> products)
        {
            // Commands are created first, so they exist before any list change notifications are
            // raised.
            OkCommand = new RelayCommand(OkCommandHandler, CanClickOk);
            CancelCommand = new RelayCommand(CancelCommandHandler, CanCancel);
            // Closing the window without OK (Escape or the title bar) keeps the saved order.
            DialogResult = OkCancelDialogResult.Cancel;
            _products = products;
            ProductItems = new ObservableCollection<string>();
            // Only product names are kept, so duplicate names show as duplicate rows and the list
            // holds no link back to a LicenseProduct.
            FillProductList();
        }

        /// <summary>
        /// Gets the product items.
        /// </summary>
        /// <value>The product items.</value>
        public ObservableCollection<string> ProductItems { get; }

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
        /// Gets or sets the dialog result.
        /// </summary>
        /// <value>The result.</value>
        public OkCancelDialogResult DialogResult { get; private set; }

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
            // The sequence is enumerated once, here; a null sequence throws and a lazy one is
            // evaluated at this point.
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

        /// <summary>
        /// No resources are held, so Dispose only sets the flag; the SuppressFinalize call stays
        /// valid if a finalizer is ever added.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Repeated calls return here, so disposing twice does nothing.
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
