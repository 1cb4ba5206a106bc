/*
 * Base view model for licensing pages that holds the application info, trial state and license
 * flags, and lets a page export a license key's C2V content to a file the user picks. Trial and
 * extension URLs are looked up once in the constructor from the application code and culture. The
 * two availability properties combine those URLs with IsTrialExpired. ExtractAndSave calls
 * SelectFilenameToSave first and queries the server only after a path is chosen.
 */
using Velnonor.Licensing.UI.Commands;
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.Service.Library.ServerToApp;
using Velnonor.Licensing.UI.Infrastructure;
using Velnonor.Licensing.UI.Views.Controls;
using VELNONOR.Presentation.Controls;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class BaseLicensingViewModel : BaseViewModel
    {
        protected TrialInfoViewModel _trialInfo;
        protected string _trialUrl;
        protected string _trialExtensionUrl;
        protected bool _hasValidLicense;
        protected bool _listAllContainers;

        private bool _isRefreshIdle;

        public ApplicationInformation ApplicationInfo { get; }
        public string TextExpirationNote { get; protected set; }
        public bool IsTrialExpired { get; protected set; }
        public int TrialLength { get; protected set; }

        /// <summary>
        /// Trial is offered only while not expired and a trial URL was resolved; the extension
        /// check below mirrors it for the expired case, so the two are never true together.
        /// </summary>
        public bool IsTrialAvailable => !IsTrialExpired && !string.IsNullOrEmpty(_trialUrl);
        public bool IsTrialExtensionAvailable => IsTrialExpired && !string.IsNullOrEmpty(_trialExtensionUrl);
        /// <summary>
        /// Recomputed from the clock on every read: with TrialLength 30 it always reads 30 days
        /// after now, not a fixed stored date.
        /// </summary>
        public DateTime TrialExpirationDate => DateTime.Now.AddDays(TrialLength);
        public RelayCommand TransferWithRUSCommand { get; set; }
        public string Title { get; set; }

        public bool IsRefreshIdle
        {
            get => _isRefreshIdle;
            set
            {
                // Returns early when the value is unchanged, so PropertyChanged fires only on a
                // real change.
                if (Equals(_isRefreshIdle, value))
                {
                    return;
                }
                _isRefreshIdle = value;
                OnPropertyChanged(nameof(IsRefreshIdle));
            }
        }

        public bool HasValidLicense
        {
            get => _hasValidLicense;
            set
            {
                if (Equals(_hasValidLicense, value))
                {
                    return;
                }
                _hasValidLicense = value;
                OnPropertyChanged(nameof(HasValidLicense));
            }
        }

        public BaseLicensingViewModel(ApplicationInformation appInfo)
        {
            ApplicationInfo = appInfo;
            // Resolved only here; a null or empty result makes the matching availability property
            // false.
            _trialUrl = UrlManagerHelper.GetTrialUrl(ApplicationInfo.Code, ApplicationInfo.Culture);
            _trialExtensionUrl = UrlManagerHelper.GetTrialExtensionUrl(ApplicationInfo.Code, ApplicationInfo.Culture);
        }

        public void ExtractAndSave(string key)
        {
            var filepath = SelectFilenameToSave(key);
            // An empty path means the dialog was cancelled; the server is then not contacted and
            // nothing is written.
            if (!string.IsNullOrEmpty(filepath))
            {
                var reply = AppToServerClient.GetC2VContent(new GetC2VContentRequest() { Key = key }, Metadata);
                // Overwrites any existing file at the chosen path.
                File.WriteAllText(filepath, reply.FileContent);
            }
        }

        protected string SelectFilenameToSave(string key)
        {
            // Suggested name is the key, an underscore, a 14-digit local timestamp and .c2v; key
            // K1 gives K1_ followed by that timestamp and .c2v.
            var saveFileDialog = new SaveFileDialog()
            {
                FileName = key + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".c2v",
                Filter = Resources.General_CustomerToVendorFileFilter,
                Title = Resources.General_SaveInformationFile
            };

            if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return string.Empty;
            }

            return saveFileDialog.FileName;
        }
    }
}
