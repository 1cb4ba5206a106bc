/*
 * Opens the key transfer window as a modal dialog owned by a native window handle, giving it a
 * fresh view model built on the shared license manager. The call blocks until the dialog closes,
 * and the view model is disposed afterwards.
 */
using System;
using System.Windows.Interop;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Ux.ViewModels;
using Velnonor.Licensing.Ux.Views;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class KeyTransferManager : IKeyTransferManager
    {
        private ILicenseManager _licenseManager;

        public KeyTransferManager(ILicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
        }

        public void ShowKeyTransferManager(IntPtr parentHandle)
        {
            var model = new KeyTransferViewModel(_licenseManager);
            var view = new KeyTransferView
            {
                DataContext = model
            };

            // WindowInteropHelper sets a Win32 handle as owner, so the dialog stays above a parent
            // window that need not be a WPF window.
            var windowInteropHelper = new WindowInteropHelper(view)
            {
                Owner = parentHandle
            };

            view.ShowDialog();
            // Runs only after ShowDialog returns, so the view model is disposed once the window
            // has closed.
            model.Dispose();
        }
    }
}
