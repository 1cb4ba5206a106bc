/*
 * Drives the third offline activation step, where the user loads an update file and applies it to
 * the local licenses. V2CButtonClicked reads the chosen file, does a light content check, stores
 * the text and sets the flags that the view binds to. ActivateLicenseButtonClicked then sends the
 * stored content to the licensing service and either navigates to the success page, reports that
 * nothing changed, or shows an error. ResetFlags clears that state whenever the step is left, so a
 * later visit starts empty.
 */
using Velnonor.Licensing.UI.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Monitor;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Infrastructure;
using Velnonor.Licensing.UI.Views.Controls;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class OfflineActivationStepThreeViewModel : BaseViewModel
    {
        #region Private Members

        /// <summary>
        /// Holds the file text between loading and activation; reset to empty whenever the file is
        /// rejected or the step is left.
        /// </summary>
        private string _v2cContent = string.Empty;
        private IMediator _mediator;
        private readonly ILicensingMonitor _monitor;
        /// <summary>
        /// V2CValid and V2CNotValid are set as opposites after a file is chosen, and both are false
        /// before any choice.
        /// </summary>
        private bool _v2cValid;
        private bool _v2cNotValid;
        private bool _applyV2CEnabled;
        private bool _invalidProductKey;
        private bool _noUpdatesApplied;

        #endregion

        #region Properties

        public DelegateCommand V2CButtonCommand { get; set; }
        public DelegateCommand BackButtonCommand { get; set; }
        public DelegateCommand ActivateLicenseCommand { get; set; }
        public DelegateCommand NavigateCommand { get; set; }
        public ObservableCollection<LicenseViewModel> Licenses { get; set; }

        public bool V2CValid
        {
            get
            {
                return _v2cValid;
            }
            set
            {
                _v2cValid = value;
                OnPropertyChanged("V2CValid");
            }
        }

        public bool NoUpdatesApplied
        {
            get
            {
                return _noUpdatesApplied;
            }
            set
            {
                _noUpdatesApplied = value;
                OnPropertyChanged("NoUpdatesApplied");
            }
        }

        public bool ApplyV2CEnabled
        {
            get
            {
                return _applyV2CEnabled;
            }
            set
            {
                _applyV2CEnabled = value;
                OnPropertyChanged("ApplyV2CEnabled");
            }
        }

        public bool V2CNotValid
        {
            get
            {
                return _v2cNotValid;
            }
            set
            {
                _v2cNotValid = value;
                OnPropertyChanged("V2CNotValid");
            }
        }

        public bool InvalidProductKeyWarning
        {
            get
            {
                return _invalidProductKey;
            }
            set
            {
                if (_invalidProductKey != value)
                {
                    _invalidProductKey = value;
                    OnPropertyChanged("InvalidProductKeyWarning");
                }
            }
        }

        /// <summary>
        /// Raises no change notification; it only carries the loaded text to the activation
        /// request.
        /// </summary>
        private string V2CContent
        {
            get
            {
                return _v2cContent;
            }
            set
            {
                _v2cContent = value;
            }
        }

        #endregion

        #region Constructor

        public OfflineActivationStepThreeViewModel(IAppToServerFactory appToServerFactory, IMediator navigationMediator, ILicensingMonitor monitor)
        {
            V2CValid = false;
            V2CNotValid = false;
            AppToServerClient = appToServerFactory.CreateClient();
            InvalidProductKeyWarning = false;
            _mediator = navigationMediator;
            _monitor = monitor;

            ActivateLicenseCommand = new DelegateCommand(ActivateLicenseButtonClicked);
            BackButtonCommand = new DelegateCommand(BackButtonClicked);
            V2CButtonCommand = new DelegateCommand(V2CButtonClicked);
            NavigateCommand = new DelegateCommand(OnNavigate);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns every flag and the stored content to the starting state; called after a
        /// successful activation and before going back.
        /// </summary>
        private void ResetFlags()
        {
            V2CValid = false;
            V2CNotValid = false;
            ApplyV2CEnabled = false;
            V2CContent = string.Empty;
            InvalidProductKeyWarning = false;
            NoUpdatesApplied = false;
        }

        private void ActivateLicenseButtonClicked()
        {
            // Sends the stored text as it stands; in this class ApplyV2CEnabled is set true only
            // after a file passed the check in V2CButtonClicked.
            var result = AppToServerClient.UpdateLicenceFromFile(new UpdateLicenceFromFileRequest { V2CContent = V2CContent });

            // One applied update is enough to count as success, even when other results failed.
            // All on an empty result list is true, so a response with no results is shown as no
            // updates; any other mix, such as one no-update result beside one result of another
            // kind, shows the error dialog.
            if (result.Results.Any(x => x.Result == Service.Library.Common.UpdateResultEnum.UpdateApplied))
            {
                ResetFlags();
                _mediator.Send(new NavigationRequest { Page = AppPage.ActivationSuccess });
            }
            else if (result.Results.All(x => x.Result == Service.Library.Common.UpdateResultEnum.UpdateNoUpdates))
            {
                NoUpdatesApplied = true;
            }
            else
            {
                InvalidProductKeyWarning = true;

                var dialog = new PromptDialogControl
                {
                    DataContext = new MessageViewModel(
                        Resources.LicensingWizard_LicenseActivation,
                        MessageType.Error,
                        DialogMode.Ok)
                    {
                        Message = Resources.General_UpdateFailed
                    }
                };
                dialog.Show();
            }
        }

        /// <summary>
        /// Asks the service for the license list, converts each entry with ToModel and drops
        /// licenses that have no products.
        /// </summary>
        private IEnumerable<LicenseViewModel> GetLicenses(LicenseModelType? licenseModelType = null)
        {
            var licensesListRequest = new GetLicensesListRequest();

            var result = AppToServerClient.GetLicensesList(licensesListRequest);

            var licenses = result.Licenses.Select(x => x.ToModel()).ToList();
            licenses.RemoveAll(x => x.Products.Count() == 0);

            return licenses;
        }
        
        /// <summary>
        /// The dialog result is not read: when the user cancels, FileName stays an empty string,
        /// which the caller treats as no selection.
        /// </summary>
        private string SelectFilenameToOpen()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = Resources.General_VendorToCustomerFileFilter;
            openFileDialog.Title = Resources.General_OpenUpdateFile;
            openFileDialog.ShowDialog();

            return openFileDialog.FileName;
        }
        
        private void V2CButtonClicked()
        {
            string filename = SelectFilenameToOpen();

            // A cancelled dialog leaves all flags and any previously loaded content untouched.
            if (filename != string.Empty)
            {
                string fileContent = File.ReadAllText(filename);

                // Only checks that the text contains the hasp_info tag; the content is not parsed
                // here, so the service decides whether it applies.
                if (fileContent.Contains("<hasp_info>"))
                {
                    V2CValid = true;
                    V2CNotValid = false;
                    ApplyV2CEnabled = true;

                    V2CContent = fileContent;
                    NoUpdatesApplied = false;
                }
                else
                {
                    // A rejected file also clears any earlier accepted content and disables
                    // applying.
                    V2CValid = false;
                    V2CNotValid = true;
                    ApplyV2CEnabled = false;
                    V2CContent = string.Empty;

                    NoUpdatesApplied = false;
                }
            }
        }
        
        private void BackButtonClicked()
        {
            // Clears state first so returning to this step later does not show the old file as
            // loaded.
            ResetFlags();
            _mediator.Send(new NavigationRequest { Page = AppPage.OfflineActivationStep2 });
        }

        private void OnNavigate()
        {
            ProcessStartHelper.OpenURL(Resources.OfflineActivation_WebPortal);
        }

        #endregion
    }
}
