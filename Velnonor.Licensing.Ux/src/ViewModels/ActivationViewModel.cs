/*
 * Backs a WPF activation dialog. It holds the product key, trial and option state that the view
 * binds to, and wraps each button in a RelayCommand. Each command handler except
 * CollectInformation records an ActivationResult in DialogResult and then closes the window passed
 * as the command parameter. Whether a trial can start, and the expiration note, are worked out
 * once in the constructor from the trial info and length. CollectInformation does its work here
 * instead, writing host data to a .c2v file, and leaves the dialog open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Ux.Helpers;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.ViewModels
{
    public class ActivationViewModel : IDisposable
    {
        private readonly Window _view;
        private readonly ILicenseManager _licenseManager;
        private readonly string _c2VContent;
        private bool _canStartTrial;
        /// <summary>
        /// Recomputed by the ProductKey setter whenever the key changes, and read by
        /// CanApplyProductKey to enable OkCommand.
        /// </summary>
        private bool _canApplyProductKey;
        private string _productKey;
        private bool _isOptionsPanelExpanded;
        private bool _disposed;

        /// <summary>
        /// The order matters here. TrialFeatureInfo and TrialLength must be assigned before
        /// UpdateTrialInformation, because it reads both, TrialLength through TrialExpirationDate.
        /// DataContext is assigned last, after every command exists, because these properties raise
        /// no change notifications, so bindings only see values that are present at that point.
        /// </summary>
        public ActivationViewModel(Window view, ILicenseManager licenseManager, string title, int trialLenght, string c2VContent, TemporaryFeatureInfo trialInfo, bool isOptionsPanelExpanded)
        {
            this.TrialFeatureInfo = trialInfo;
            this.TrialLength = trialLenght;
            this.UpdateTrialInformation();

            _view = view;

            _licenseManager = licenseManager;
            _c2VContent = c2VContent;

            Title = title;

            IsExpirationNoteVisible = true;
            IsOptionsPanelExpanded = isOptionsPanelExpanded;

            // Matches what the ProductKey setter would compute for the initial null key, so OK is
            // enabled before anything is typed.
            _canApplyProductKey = true;

            this.StartTrialCommand = new RelayCommand(this.StartTrial, this.CanStartTrial);
            this.CheckForUpdatesCommand = new RelayCommand(this.CheckForUpdates, this.CanCheckForUpdates);
            this.CollectInformationCommand = new RelayCommand(this.CollectInformation, this.CanCollectInformation);
            this.TransferKeyCommand = new RelayCommand(this.TransferKey, this.CanTransferKey);
            this.UpdateFromFileCommand = new RelayCommand(this.UpdateFromFile, this.CanUpdateFromFile);
            this.OkCommand = new RelayCommand(this.ApplyProductKey, this.CanApplyProductKey);
            this.CancelCommand = new RelayCommand(this.CancelActivation, this.CanCancelActivation);

            view.DataContext = this;
        }

        public string Title { get; private set; }
        public RelayCommand StartTrialCommand { get; set; }
        public RelayCommand CheckForUpdatesCommand { get; set; }
        public RelayCommand CollectInformationCommand { get; set; }
        public RelayCommand TransferKeyCommand { get; set; }
        public RelayCommand UpdateFromFileCommand { get; set; }
        public RelayCommand OkCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public string V2CFilename { get; set; }

        public TemporaryFeatureInfo TrialFeatureInfo { get; set; }

        public bool IsOptionsPanelExpanded
        {
            get
            {
                return _isOptionsPanelExpanded;
            }
            set
            {
                _isOptionsPanelExpanded = value;
            }
        }

        public ActivationResult DialogResult { get; private set; }

        public string ProductKey
        {
            get
            {
                return _productKey;
            }
            set
            {
                if (_productKey == value)
                    return;

                _productKey = value;
                // && binds tighter than ||, so a null or empty key passes, as does any key of 14
                // to 40 characters. For example, a 10-character key disables OK, 20 characters
                // enables it, and 41 disables it again.
                _canApplyProductKey = String.IsNullOrEmpty(ProductKey) || ProductKey.Length >= 14 && ProductKey.Length <= 40;
            }
        }

        public bool HasOptions
        {
            get
            {
                return SupportsTrial || SupportsUpdates;
            }
        }

        public int TrialLength { get; }

        public DateTime TrialExpirationDate
        {
            get
            {
                // Recomputed from the current clock on every read, so with TrialLength 30 it is
                // always 30 days after the moment of reading.
                return DateTime.Now.AddDays(TrialLength);
            }
        }

        public bool IsExpirationNoteVisible { get; set; }

        public string TextExpirationNote { get; private set; }

        public bool SupportsTrial
        {
            get
            {
                return TrialLength > 0;
            }
        }

        public bool SupportsUpdates { get; set; }

        /// <summary>
        /// An empty name leaves the dialog open and DialogResult unchanged; otherwise the chosen
        /// path stays in V2CFilename after the window closes.
        /// </summary>
        private void UpdateFromFile(object obj)
        {
            this.V2CFilename = this.SelectFilenameToOpen();
            if (!string.IsNullOrEmpty(this.V2CFilename))
            {
                this.DialogResult = ActivationResult.UpdateFromFile;
                this.CloseWindow(obj);
            }
        }

        private bool CanUpdateFromFile(object arg)
        {
            return true;
        }

        private void CollectInformation(object obj)
        {
            var fileName = this.SelectFilenameToSave();
            if (!string.IsNullOrEmpty(fileName))
            {
                // Host data is requested with an empty list; if it comes back null or empty, the
                // fingerprint is written instead.
                var content = this._licenseManager.GetHostData(new List<int>(), true);
                if (string.IsNullOrEmpty(content))
                    content = this._licenseManager.GetFingerprint();

                // Overwrites any existing file with that name, and the dialog stays open
                // afterwards.
                File.WriteAllText(fileName, content);
            }
        }

        private string SelectFilenameToSave()
        {
            var dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = "Customer to Vendor (*.c2v)|*.c2v";
            dlg.Title = Resources.General_SaveInformationFile;
            dlg.ShowDialog();

            return dlg.FileName;
        }

        private string SelectFilenameToOpen()
        {
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = "Vendor to Customer (*.v2c)|*.v2c|All files (*.*)|*.*";
            dlg.Title = Resources.General_OpenUpdateFile;
            dlg.ShowDialog();

            return dlg.FileName;
        }

        private void TransferKey(object obj)
        {
            this.DialogResult = ActivationResult.TransferKey;
            this.CloseWindow(obj);
        }

        private bool CanTransferKey(object arg)
        {
            return true;
        }

        private bool CanCollectInformation(object arg)
        {
            return true;
        }

        private bool CanCancelActivation(object arg)
        {
            return true;
        }

        private void CancelActivation(object obj)
        {
            this.DialogResult = ActivationResult.Exit;
            this.CloseWindow(obj);
        }

        /// <summary>
        /// Sets TextExpirationNote in only two cases. If a trial may start and TrialLength is at
        /// least 1, the note shows the length and the date that many days ahead (14 gives today
        /// plus 14). If a trial may not start and TrialLength is zero or less, the note shows the
        /// earlier trial's TotalDays and FinishDate. Any other combination leaves the note null.
        /// </summary>
        private void UpdateTrialInformation()
        {
            // This is the only place _canStartTrial is set, so StartTrialCommand's enabled state
            // is fixed at construction.
            this._canStartTrial = GenericHelper.ValidateTrialStatus(this.TrialFeatureInfo);

            if (_canStartTrial)
            {
                if (DateTime.Compare(TrialExpirationDate.Date, DateTime.Now.Date) > 0)
                {
                    TextExpirationNote = String.Format(Resources.ActivationViewModel_TextExpirationNote, TrialLength, TrialExpirationDate);
                }
            }
            else
            {
                if (DateTime.Compare(TrialExpirationDate.Date, DateTime.Now.Date) <= 0)
                {
                    TextExpirationNote = String.Format(Resources.ActivationViewModel_TrialExpiredNote, TrialFeatureInfo.TotalDays, TrialFeatureInfo.FinishDate);
                }
            }
        }

        private bool CanStartTrial(object arg)
        {
            return this._canStartTrial;
        }

        private void StartTrial(object obj)
        {
            this.DialogResult = ActivationResult.StartTrial;
            this.CloseWindow(obj);
        }

        private bool CanCheckForUpdates(object arg)
        {
            return true;
        }

        private void CheckForUpdates(object obj)
        {
            this.DialogResult = ActivationResult.CheckUpdates;
            this.CloseWindow(obj);
        }

        private bool CanApplyProductKey(object arg)
        {
            return this._canApplyProductKey;
        }

        private void ApplyProductKey(object obj)
        {
            this.DialogResult = ActivationResult.Activate;
            this.CloseWindow(obj);
        }

        /// <summary>
        /// The command parameter must be the dialog Window; null or any other object leaves the
        /// window open, although DialogResult has already been set.
        /// </summary>
        private void CloseWindow(object obj)
        {
            var window = obj as Window;
            if (window != null)
            {
                window.Close();
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls return early; that flag is the only state that
        /// changes.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this._disposed) return;

            if (disposing)
            {
            }

            this._disposed = true;
        }

        #endregion
    }
}
