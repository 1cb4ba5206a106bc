/*
 * Backs the page where network licensing is set up either on this machine or on a remote one: each
 * setup command sends a navigation request for its page through the injected mediator, and the
 * prompt text names the local machine.
 */
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.UI.Infrastructure;
using Velnonor.Licensing.UI.ViewModels;
using System;

namespace Velnonor.Licensing.UI.ViewModels.NetworkActivation
{
    public class NetworkConfigurationViewModel : BaseViewModel
    {
        readonly IMediator _navigationMediator;

        public DelegateCommand LocalSetupCommand { get; set; }
        public DelegateCommand RemoteSetupCommand { get; set; }

        public NetworkConfigurationViewModel(IMediator navigationMediator)
        {
            _navigationMediator = navigationMediator;

            LocalSetupCommand = new DelegateCommand(LocalSetup);
            RemoteSetupCommand = new DelegateCommand(RemoteSetup);
        }

        public string NetworkConfigureText 
        {
            // Reads Environment.MachineName on every get and places it into the localized format
            // string.
            get { return string.Format(Resources.LicensingWizard_NetworkConfigurationMachine, Environment.MachineName);}
        }

        private void LocalSetup()
        {
            _navigationMediator.Send(new NavigationRequest { Page = AppPage.NetworkActivation_LocalSetup });
        }

        private void RemoteSetup()
        {
            _navigationMediator.Send(new NavigationRequest { Page = AppPage.NetworkActivation_RemoteSetup });
        }
    }
}
