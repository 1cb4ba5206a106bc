/*
 * Shows the rehostable license keys reported by an `ILicenseManager` and lets the user transfer
 * one. The list is filled at construction and rebuilt by `Refresh`. A transfer asks for
 * confirmation, calls `TransferHaspKey`, reports success or failure in a message box, and then
 * rebuilds the list. The Exit and RUS commands close the window passed as the command parameter.
 */
using Velnonor.Licensing.Ux.Helpers;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Core;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.ViewModels
{
    public class KeyTransferViewModel : IDisposable
    {
        private ILicenseManager _licenseManager;
        private bool _disposed;

        public KeyTransferViewModel(ILicenseManager licenseManager)
        {
            _licenseManager = licenseManager;

            // Of these four commands, only Transfer has a can-execute check that depends on state,
            // namely whether a key is selected.
            RefreshCommand = new RelayCommand(Refresh, CanRefresh);
            ExitCommand = new RelayCommand(Exit, CanExit);
            TransferCommand = new RelayCommand(TransferKey, CanTransfer);
            TransferWithRUSCommand = new RelayCommand(TransferWithRUS, CanTransferWithRUS);

            KeyItems = new ObservableCollection<KeyItem>();

            InitializeItems();
        }

        public ObservableCollection<KeyItem> KeyItems { get; set; }
        public KeyItem SelectedKeyItem { get; set; }

        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand ExitCommand { get; set; }
        public RelayCommand TransferCommand { get; set; }
        public RelayCommand TransferWithRUSCommand { get; set; }

        private void Refresh(object obj)
        {
            // Cleared first so that reloading does not append duplicates of existing entries.
            KeyItems.Clear();
            InitializeItems();
        }

        private bool CanRefresh(object arg)
        {
            return true;
        }

        private bool CanTransferWithRUS(object arg)
        {
            return true;
        }

        private void TransferWithRUS(object obj)
        {
            // Closes the window before starting the external RUS tool and opening the PDF file.
            CloseWindow(obj);
            ProcessStartHelper.OpenRUSTool();
            ProcessStartHelper.OpenPdfFile();
        }

        private void TransferKey(object obj)
        {
            // Repeats the `CanTransfer` check because the method can also run without going
            // through the command's can-execute test.
            if (SelectedKeyItem == null) return;

            string confirmationQuestion = string.Format(Resources.KeyTransfer_ConfirmationQuestion, SelectedKeyItem.KeyId, SelectedKeyItem.HostName);
            MessageBoxResult confirmationResult = MessageBox.Show(confirmationQuestion, Resources.KeyTransfer_ConfirmationCaption, MessageBoxButton.YesNo, MessageBoxImage.Question);

            // Any result other than No goes on to the transfer.
            if (confirmationResult == MessageBoxResult.No) return;

            IUpdateLicenseResult updateResult = _licenseManager.TransferHaspKey(SelectedKeyItem.KeyId);
            if (!updateResult.Success)
            {
                string message = Resources.KeyTransfer_FailMessage;
                // Only a failure message equal to `InvalidUpdateData`, ignoring case, adds the
                // hint that the key must be free.
                if(string.Compare(updateResult.Message, "InvalidUpdateData", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    message += "\n\r" + Resources.KeyTransfer_MakeSureKeyIsFree;
                }

                message += "\n\r\n\r" + Resources.General_SupportContactMessage_Full;
                // The raw failure message comes last, wrapped in brackets.
                message += "\n\r[" + updateResult.Message + "]";

                MessageBox.Show(message, Resources.KeyTransfer_TransferFinishedCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                MessageBox.Show(Resources.KeyTransfer_SuccessMessage, Resources.KeyTransfer_TransferFinishedCaption, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // Runs after both success and failure so the list shows the keys' current state.
            // `Refresh` ignores its argument.
            Refresh(this);

            return;
        }

        private bool CanTransfer(object arg)
        {
            return SelectedKeyItem != null;
        }

        private void Exit(object obj)
        {
            CloseWindow(obj);
        }

        private bool CanExit(object arg)
        {
            return true;
        }

        private void CloseWindow(object obj)
        {
            // A parameter that is null or not a `Window` is ignored, so the command does nothing
            // visible.
            var window = obj as Window;
            if (window != null)
            {
                window.Close();
            }
        }

        private void InitializeItems()
        {
            var rehostableKeyItems = _licenseManager.GetRehostableKeys();

            foreach (var rehostableKeyItem in rehostableKeyItems)
            {
                // Copies the host name, key id and products of each reported key into a new
                // `KeyItem`.
                KeyItems.Add(new KeyItem() { HostName = rehostableKeyItem.HostName, KeyId = rehostableKeyItem.KeyId, Products = rehostableKeyItem.Products });
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases nothing. It only records disposal, so a second call returns at once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;
        }
    }
}
