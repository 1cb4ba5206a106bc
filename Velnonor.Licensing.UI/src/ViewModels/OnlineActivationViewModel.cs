/*
 * Backs the online activation page, where the user types a product key and activates it through
 * the licensing service. Every edit of ProductKey re-checks the key format, enabling the activate
 * button and the valid-key notice only for a well-formed key. ActivateButtonClicked swaps the
 * input controls for a progress bar while the asynchronous service call runs, then navigates on
 * success or shows the invalid-key warning on failure. The offline command switches to the first
 * offline step instead.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Monitor;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.UI.Infrastructure;
using Velnonor.Licensing.UI.Views.Controls;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class OnlineActivationViewModel : BaseLicensingViewModel
    {
        #region Private Members

        private IMediator _navigationMediator;
        private bool _validKeyNotificationVisibility;
        private bool _invalidProductKey;
        private string _productKey = "";
        private bool _activateButtonActive;
        private bool _activationControlsVisible;
        private bool _progressBarVisible;

        #endregion

        #region Properties

        public AwaitableDelegateCommand ActivateButtonCommand { get; set; }
        public DelegateCommand OfflineActivationButtonCommand { get; set; }

        public bool ActivationControlsVisible
        {
            get { return _activationControlsVisible;}
            set
            {
                if (_activationControlsVisible != value)
                {
                    _activationControlsVisible = value;
                    OnPropertyChanged("ActivationControlsVisible");
                }
            }
        }

        public bool ProgressBarVisible
        {
            get { return _progressBarVisible; }
            set
            {
                if (_progressBarVisible != value)
                {
                    _progressBarVisible = value;
                    OnPropertyChanged("ProgressBarVisible");
                }
            }
        }

        public bool InvalidProductKeyWarning
        {
            get { return _invalidProductKey; }
            set
            {
                if (_invalidProductKey != value)
                {
                    _invalidProductKey = value;
                    OnPropertyChanged("InvalidProductKeyWarning");
                }
            }
        }

        public string ProductKey
        {
            get { return _productKey; }
            // Runs ProductKeyChanged before raising the change so the button and notice flags are
            // already current; setting the same value again does nothing.
            set
            {
                if (_productKey != value)
                {
                    _productKey = value;
                    ProductKeyChanged();
                    OnPropertyChanged("ProductKey");
                }
            }
        }

        public bool ActivateButtonIsEnabled
        {
            get { return _activateButtonActive; }
            set
            {
                if (_activateButtonActive != value)
                {
                    _activateButtonActive = value;
                    OnPropertyChanged("ActivateButtonIsEnabled");
                }
            }
        }

        public bool ValidKeyNotification
        {
            get { return _validKeyNotificationVisibility; }
            set
            {
                if (_validKeyNotificationVisibility != value)
                {
                    _validKeyNotificationVisibility = value;
                    OnPropertyChanged("ValidKeyNotification");
                }
            }
        }
        #endregion

        #region Constructor
        
        public OnlineActivationViewModel(IAppToServerFactory appToServerFactory, IMediator navigationMediator)
            : base(new Service.Library.ServerToApp.ApplicationInformation() { Name = string.Empty, Code = string.Empty, Version = string.Empty, Culture = string.Empty })
        {
            _navigationMediator = navigationMediator;
            AppToServerClient = appToServerFactory.CreateClient();
            Title = string.Empty;
            
            ActivateButtonCommand = new AwaitableDelegateCommand(ActivateButtonClicked, false);
            OfflineActivationButtonCommand = new DelegateCommand(OfflineActivationButtonClicked);

            // Starts with activation disabled and no notices until a key is typed.
            ActivateButtonIsEnabled = false;
            ValidKeyNotification = false;
            InvalidProductKeyWarning = false;

            ToggleProgressBarVisible(false);
        }

        #endregion
        
        #region Private Methods

        /// <summary>
        /// Sets the input controls and the progress bar to opposite visibility so only one of them
        /// shows.
        /// </summary>
        private void ToggleProgressBarVisible(bool visible)
        {
            ActivationControlsVisible = !visible;
            ProgressBarVisible = visible;
        }

        private void OfflineActivationButtonClicked()
        {
            _navigationMediator.Send(new NavigationRequest { Page = AppPage.OfflineActivationStepOne });
        }

        private async Task ActivateButtonClicked()
        {
            ToggleProgressBarVisible(true);

            var request = new ActivateProductKeyRequest();
            request.ProductKey = ProductKey;

            // Metadata comes from the base class and is sent with the request alongside the typed
            // key.
            var result = await AppToServerClient.ActivateProductKeyAsync(request, Metadata);

            if (result.Success)
            {
                // Clearing the key runs ProductKeyChanged again, which resets the warning and
                // re-checks the now empty key.
                ProductKey = string.Empty;
                ToggleProgressBarVisible(false);
                // Navigation happens before the closing toggle below, which still runs on this
                // path.
                _navigationMediator.Send(new NavigationRequest { Page = AppPage.OfflineActivationStepFour });
            }
            else
            {
                // The failure path disables activation until the key is edited again, since only
                // ProductKeyChanged turns the button back on.
                ActivationControlsVisible = false;
                InvalidProductKeyWarning = true;
                ActivateButtonIsEnabled = false;
            }

            // Runs on both paths, hiding the progress bar and making the input controls visible
            // again, including after the failure branch hid them.
            ToggleProgressBarVisible(false);
        }

        /// <summary>
        /// Any edit hides the invalid-key warning from the last failed attempt.
        /// </summary>
        private void ProductKeyChanged()
        {
            InvalidProductKeyWarning = false;

            // A well-formed key enables the button and shows the valid notice; any other key
            // disables and hides both.
            if (ProductKeyValidationHelper.ValidateProductKeyFormat(ProductKey))
            {
                ActivateButtonIsEnabled = true;
                ValidKeyNotification = true;
                InvalidProductKeyWarning = false;

                return;
            }

            ActivateButtonIsEnabled = false;
            ValidKeyNotification = false;
        }

        #endregion
    }
}
