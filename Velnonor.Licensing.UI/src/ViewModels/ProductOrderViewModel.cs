/*
 * Backs an OK/Cancel dialog that lists product names: the constructor copies each item's name in
 * order, and both commands record the chosen result in DialogResult before closing the window
 * passed as the command parameter.
 */
using Velnonor.Licensing.UI.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Velnonor.Licensing.UI.Infrastructure;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class ProductOrderViewModel
    {
        public ProductOrderViewModel(IEnumerable<ProductItemViewModel> products)
        {
            OkCommand = new RelayCommand(OkCommandHandler, CanClickOk);
            CancelCommand = new RelayCommand(CancelCommandHandler, CanCancel);
            ProductItems = new ObservableCollection<string>();
            foreach (var product in products)
            {
                ProductItems.Add(product.ProductName);
            }
        }

        #region Public Properties

        public ObservableCollection<string> ProductItems { get; }

        public RelayCommand OkCommand { get; set; }

        public RelayCommand CancelCommand { get; set; }

        public OkCancelDialogResult DialogResult { get; private set; }

        #endregion

        #region Private Methods

        private void CancelCommandHandler(object obj)
        {
            DialogResult = OkCancelDialogResult.Cancel;
            CloseWindow(obj);
        }

        private void OkCommandHandler(object obj)
        {
            DialogResult = OkCancelDialogResult.Ok;
            CloseWindow(obj);
        }

        /// <summary>
        /// Both commands can always run, so these checks never disable the buttons.
        /// </summary>
        private bool CanCancel(object arg)
        {
            return true;
        }

        private bool CanClickOk(object arg)
        {
            return true;
        }

        /// <summary>
        /// The command parameter is expected to be the dialog window; any other value, or null,
        /// leaves the window open while DialogResult is still set.
        /// </summary>
        private void CloseWindow(object obj)
        {
            var window = obj as Window;

            if (window != null)
            {
                window.Close();
            }
        }

        #endregion
    }
}
