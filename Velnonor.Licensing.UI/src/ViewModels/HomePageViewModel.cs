/*
 * Home page view model that turns five menu buttons into commands. Four of them send a
 * NavigationRequest naming a target page through the injected mediator, leaving the page change to
 * whatever handles that request. The trial command instead hands a fixed web address to
 * ProcessStartHelper.OpenURL.
 */
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Infrastructure;
using Velnonor.Licensing.I18n.Properties;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class HomePageViewModel : BaseViewModel
    {
        /// <summary>
        /// This mediator is the only link to other pages; the view model holds no reference to
        /// them.
        /// </summary>
        private readonly IMediator _navigationMediator;
        public DelegateCommand CurrentLicensesCommand { get; set; }
        public DelegateCommand ActivateLicensesCommand { get; set; }
        public DelegateCommand NetworkConfigurationCommand { get; set; }
        public DelegateCommand TransferLicensesCommand { get; set; }
        public DelegateCommand RequestTrialCommand { get; set; }

        public HomePageViewModel(IMediator navigationMediator)
        {
            _navigationMediator = navigationMediator;
            // Each command wraps a parameterless private handler, and no can-execute condition is
            // passed.
            CurrentLicensesCommand = new DelegateCommand(CurrentLicenses);
            ActivateLicensesCommand = new DelegateCommand(RequestActivation);
            NetworkConfigurationCommand = new DelegateCommand(RequestNetworkConfiguration);
            TransferLicensesCommand = new DelegateCommand(RequestTransfer);
            RequestTrialCommand = new DelegateCommand(RequestTrial);
        }

        private void RequestTrial()
        {
            // The address is fixed and does not depend on the application code or culture.
            ProcessStartHelper.OpenURL("https://trial.vendor.example/en/Products/Software/Software-Trial?psint=BuildIT+Construction&pint=BuildIT");
        }

        private void CurrentLicenses()
        {
            // Requests carry only the target page, so the licenses page opens with no extra data.
            _navigationMediator.Send(new NavigationRequest()
            {
                Page = AppPage.Licenses
            });
        }

        private void RequestTransfer()
        {
            _navigationMediator.Send(new NavigationRequest()
            {
                Page = AppPage.TransferLicense
            });
        }

        private void RequestActivation()
        {
            _navigationMediator.Send(new NavigationRequest()
            {
                Page = AppPage.ActivateLicense
            });
        }

        private void RequestNetworkConfiguration()
        {
            _navigationMediator.Send(new NavigationRequest()
            {
                Page = AppPage.NetworkConfiguration
            });
        }
    }
}
