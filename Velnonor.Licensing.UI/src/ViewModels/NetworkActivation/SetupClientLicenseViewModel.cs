/*
 * Backs the page that registers license server addresses for this machine and switches remote
 * access on or off. Every server exchange goes through AppToServerClient. The constructor reads
 * the remote access flag and the server list, the add and remove commands run their requests on
 * the thread pool, and the list is reloaded after an add. The checkbox setter writes to the
 * server, and TriggerCheckbox lets Refresh load the server's value without writing it back.
 */
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.Core.Infrastructure;

using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.UI.Infrastructure;
using Velnonor.Licensing.I18n.Properties;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Velnonor.Licensing.UI.ViewModels.NetworkActivation
{
    public class SetupClientLicenseViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty, so LicenseServerAddressNonEmpty is false until the user types an address.
        /// </summary>
        private string _licenseServerAddress = "";
        /// <summary>
        /// Starts true, so AddRemoteHostMessage shows the success text until an add fails.
        /// </summary>
        private bool _addRemoteHostSuccess = true;
        private IMediator _mediator;
        private bool _enableRemoteAccess;
        /// <summary>
        /// While false, setting EnableRemoteHostAccess only updates the field and makes no server
        /// call; Refresh turns it off while it loads the server's value.
        /// </summary>
        private bool TriggerCheckbox = true;
        public bool EnableAddHostSuccessMessage
        {
            get { return _addRemoteHostSuccess; }
        }
        public bool AddRemoteHostSuccess 
        { 
            get { return _addRemoteHostSuccess; } 
            set 
            { 
                if (_addRemoteHostSuccess != value) 
                { 
                    _addRemoteHostSuccess = value; 
                    OnPropertyChanged(nameof(AddRemoteHostMessage));
                    OnPropertyChanged(nameof(EnableAddHostSuccessMessage));
                } 
            } 
        }
        public string AddRemoteHostMessage 
        {
            get 
            {
                // Chooses the success or failure resource and formats it with the current
                // LicenseServerAddress as its single argument.
                if (AddRemoteHostSuccess)
                {
                    return string.Format(Resources.LicensingWizard_AddNewRemoteHostSuccess, LicenseServerAddress);
                }
                else
                {
                    return string.Format(Resources.LicensingWizard_AddNewRemoteHostFailure, LicenseServerAddress);
                }
            }
        }
        public ObservableCollection<string> TemporaryHosts { get; set; }
        private string _SelectedHost;
        private readonly INotificationManager _notificationManager;
        private ObservableCollection<string> _currentHosts;
        public ObservableCollection<string> CurrentHosts 
        {
            get 
            {
                return _currentHosts;
            }
            set
            {
                _currentHosts = value;
            }
        
        }
        public string ConfigureClientHost
        {
            // Inserts this computer's name into the page header text.
            get { return string.Format(Resources.LicensingWizard_SetupClientLicenseSetup, Environment.MachineName); }
        }
        public string LicenseServerAddress {
            get 
            {
                return _licenseServerAddress;
            }
            set 
            {
                // Raises a notice only for LicenseServerAddressNonEmpty, not for
                // LicenseServerAddress itself, so code that resets the address raises that notice
                // separately.
                if (_licenseServerAddress != value)
                {
                    _licenseServerAddress = value;
                    OnPropertyChanged(nameof(LicenseServerAddressNonEmpty));
                }
            }
        }
        public bool LicenseServerAddressNonEmpty 
        {
            get 
            {
                // Null and the empty string both count as empty.
                return !string.IsNullOrEmpty(_licenseServerAddress);
            }
        }
        public bool IsRemoveSelectedEnabled { get { return !string.IsNullOrEmpty(_SelectedHost); } }
        public bool EnableRemoteHostAccess
        {
            get
            {
                return _enableRemoteAccess;
            }
            set
            {
                if (_enableRemoteAccess != value)
                {
                    _enableRemoteAccess = value;
                    // A user toggle sends the new value to the server at once; when Refresh has
                    // cleared TriggerCheckbox, the value read from the server is stored without
                    // being sent back.
                    if (TriggerCheckbox)
                    {
                        SetRemoteHostAccess(_enableRemoteAccess);
                    }
                }
            }
        }
        public string SelectedHost
        {
            get
            {
                return _SelectedHost;
            }
            set
            {
                // Notifies IsRemoveSelectedEnabled on every set, even when the value has not
                // changed.
                _SelectedHost = value;
                OnPropertyChanged(nameof(IsRemoveSelectedEnabled));
            }
        }
        public DelegateCommand BackButtonCommand { get; set; }
        public AwaitableDelegateCommand AddNewHostCommand { get; set; }
        public DelegateCommand OpenACCCommand { get; set; }
        public AwaitableDelegateCommand RemoveSelectedCommand { get; set; }
        public DelegateCommand RefreshClientPageCommand { get; set; }
        public DelegateCommand GoBackCommand { get; set; }
        public SetupClientLicenseViewModel(IAppToServerFactory appToServerFactory, IMediator navigationMediator, INotificationManager notificationManager)
        {
            // The client is created first because IsRemoteServerEnabled and GetCurrentHosts below
            // both use it.
            AppToServerClient = appToServerFactory.CreateClient();
            _notificationManager = notificationManager;
            _mediator = navigationMediator;
            BackButtonCommand = new DelegateCommand(BackButtonClicked);
            AddNewHostCommand = new AwaitableDelegateCommand(AddNewHost);
            OpenACCCommand = new DelegateCommand(OpenACC);
            RemoveSelectedCommand = new AwaitableDelegateCommand(RemoveSelected);
            // Writes the field directly so the starting value read from the server does not pass
            // through the setter and get sent back.
            _enableRemoteAccess = IsRemoteServerEnabled();
            GoBackCommand = new DelegateCommand(BackButtonClicked);
            RefreshClientPageCommand = new DelegateCommand(RefreshClientPage);
            // Must exist before GetCurrentHosts, which clears and fills it.
            _currentHosts = new ObservableCollection<string>();
            GetCurrentHosts();
        }

        // Gets existing client machines for removal option
        private void GetCurrentHosts()
        {
            // Refills the same collection in place, so a list bound to CurrentHosts sees the Clear
            // and Add notices instead of needing a new instance.
            _currentHosts.Clear();
            GetServerAddressesRequest getServerAddressesRequest = new GetServerAddressesRequest();
            // Synchronous call: the constructor, Refresh and AddNewHost wait here for the server's
            // reply.
            GetServerAddressesReply getServerAddressesReply = AppToServerClient.GetServerAddresses(getServerAddressesRequest);
            foreach (string host in getServerAddressesReply.Servers)
            {
                _currentHosts.Add(host);
            }
        }
        // Button to return to the Main Page and reset the text field containing the user input for client binding
        private void BackButtonClicked()
        {
            LicenseServerAddress = "";
            // Raised explicitly because the LicenseServerAddress setter does not notify its own
            // name.
            OnPropertyChanged(nameof(LicenseServerAddress));
            OnPropertyChanged(nameof(LicenseServerAddressNonEmpty));
            // Asks the mediator to switch the page to HomePage.
            _mediator.Send(new NavigationRequest() { Page = AppPage.HomePage });
        }
        private async Task RemoveSelected()
        {
            // Does nothing when no hosts are listed.
            if (CurrentHosts.Count == 0)
            {
                return;
            }
            TemporaryHosts = CurrentHosts;
            TemporaryHosts.Remove(SelectedHost);
            // The server request runs on a thread-pool thread.
            await Task.Run(RemoveSelectedPrivateAsync);
        }
        //Remove all clients registered to this machine EXCEPT SelectedHost
        private async Task RemoveSelectedPrivateAsync()
        {
            RemoveServerAddressRequest removeServerAddressRequest = new RemoveServerAddressRequest();
            // Every host left in TemporaryHosts goes into one request.
            foreach (string host in TemporaryHosts)
            {
                removeServerAddressRequest.HoststoRemove.Add(host);
            }
            RemoveServerAddressReply removeServerAddressReply = await AppToServerClient.RemoveServerAddressAsync(removeServerAddressRequest);
            // CurrentHosts is replaced only when the server reports success.
            if (removeServerAddressReply.Success)
            {
                CurrentHosts = TemporaryHosts;
            }
        }
        // Registers the client machine with the license server. After this operation, the client machine becomes a designated
        // client of this license SERVER machine and can be activated/flex licensed based on pools.
        private async Task AddNewHost()
        {
            // Runs the duplicate check and the add on the thread pool, then clears the input and
            // reloads the list from the server whether or not the add succeeded.
            await Task.Run(AddNewHostPrivateAsync);
            LicenseServerAddress = "";
            OnPropertyChanged(nameof(LicenseServerAddress));
            GetCurrentHosts();
        }
        private async Task AddNewHostPrivateAsync()
        {
            GetServerAddressesRequest getServerAddressesRequest = new GetServerAddressesRequest();
            GetServerAddressesReply getServerAddressesReply = await AppToServerClient.GetServerAddressesAsync(getServerAddressesRequest);
            List<string> hosts = new List<string>();
            hosts.AddRange(getServerAddressesReply.Servers);
            // Exact, case-sensitive match: with "srv01" already listed, entering "srv01" sets
            // AddRemoteHostSuccess to false and sends no add request, while "SRV01" passes this
            // check.
            if (hosts.Contains(LicenseServerAddress))
            {
                AddRemoteHostSuccess = false;
                return;
            }
            AddServerAddressRequest addAddressRequest = new AddServerAddressRequest()
            {
                ServerAddress = LicenseServerAddress
            };
            AddServerAddressReply addAddressReply = AppToServerClient.AddServerAddress(addAddressRequest);
            // The server's Success flag decides which message is shown.
            AddRemoteHostSuccess = addAddressReply.Success;
            // Raised again because the AddRemoteHostSuccess setter notifies only on a change, so
            // two successful adds in a row would otherwise leave the message text unrefreshed.
            OnPropertyChanged(nameof(AddRemoteHostMessage));
        }
        // Enable remote clients machines to get their license from this server
        private void SetRemoteHostAccess(bool enable)
        {
            EnableRemoteAccessRequest request = new EnableRemoteAccessRequest()
            {
                Enable = enable
            };
            // Called from the EnableRemoteHostAccess setter on the calling thread, so a toggle
            // waits for this request to finish.
            AppToServerClient.EnableRemoteAccess(request);
        }
        // Checks if the remote clients can enable setup with this license server.
        private bool IsRemoteServerEnabled()
        {
            IsRemoteAccessEnabledRequest request = new IsRemoteAccessEnabledRequest();
            IsRemoteAccessEnabledReply reply = AppToServerClient.IsRemoteAccessEnabled(request);
            return reply.Enabled;
        }
        // Opens the ACC page for seamless licensing
        private void OpenACC()
        {
            Velnonor.Licensing.UI.Helpers.ProcessStartHelper.OpenURL("http://localhost:1947/_int_/config_to.html");
        }
        // The command to refresh the client information
        // Example: the password might have changed therefore some information might have to be acquired from the host.
        private void RefreshClientPage()
        {
            Refresh();
        }
        /// <summary>
        /// Reloads the host list, then reads the remote access flag with TriggerCheckbox off so the
        /// setter stores it without calling SetRemoteHostAccess. The notice is raised explicitly
        /// because the setter raises none, and TriggerCheckbox is set back so later user toggles
        /// reach the server again.
        /// </summary>
        public void Refresh()
        {
            GetCurrentHosts();
            TriggerCheckbox = false;
            EnableRemoteHostAccess = IsRemoteServerEnabled();
            OnPropertyChanged(nameof(EnableRemoteHostAccess));
            TriggerCheckbox= true;
        }
    }
}
