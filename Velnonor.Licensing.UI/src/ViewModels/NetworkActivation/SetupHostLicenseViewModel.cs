/*
 * Backs the page where this machine sets which remote clients may get licenses from it. The
 * constructor reads the access mode and the restriction list through AppToServerClient. The allow
 * and deny commands share one add path that reloads the list from the server, and the remove
 * command sends its request from the thread pool. The access checkbox writes the mode from its
 * setter, and TriggerCheckbox lets Refresh load the server's mode without writing it back.
 */
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Infrastructure;
using Velnonor.Licensing.I18n.Properties;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Velnonor.Licensing.UI.ViewModels.NetworkActivation
{
    public class SetupHostLicenseViewModel : BaseViewModel
    {
        private IMediator _mediator;
        private readonly INotificationManager _notificationManager;
        /// <summary>
        /// Starts true; in the code shown only the EnableRemoteAccessSucess setter changes it, and
        /// neither property raises a change notice.
        /// </summary>
        private bool _enableRemoteAccessSuccess = true;
        /// <summary>
        /// While false, setting AccessFromRemoteClientEnabled changes only the field; Refresh
        /// clears it while loading the server's mode.
        /// </summary>
        private bool TriggerCheckbox = true;
        private ObservableCollection<string> _currentRestrictions;
        private string _SelectedHost;
        private bool _isAccessFromRemote;
        private string _AccessRestrictionAddress;

        /// <summary>
        /// True once a non-empty host is selected; recomputed whenever SelectedHost is set.
        /// </summary>
        public bool IsRemoveSelectedEnabled { get { return !string.IsNullOrEmpty(_SelectedHost); } }
        public string HostMachineSetupHeaderText
        {
            get
            {
                // Inserts this computer's name into the header text.
                return String.Format(Resources.LicensingWizard_HostMachineSetup, Environment.MachineName);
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
                _SelectedHost = value;
                OnPropertyChanged(nameof(IsRemoveSelectedEnabled));
            }
        }
        public DelegateCommand OpenACCCommand { get; set; }
        public DelegateCommand BackButtonCommand { get; set; }
        public AwaitableDelegateCommand AddAllowAccessRestrictionHostCommand { get; set; }
        public AwaitableDelegateCommand AddDenyAccessRestrictionHostCommand { get; set; }
        public AwaitableDelegateCommand RemoveSelectedCommand { get; set; }
        public DelegateCommand RefreshHostPageCommand { get; set; }
        public bool EnableRemoteAccessSuccessMessage
        {
            get { return _enableRemoteAccessSuccess; }
        }
        public bool EnableRemoteAccessSucess
        {
            get { return _enableRemoteAccessSuccess; }
            set { _enableRemoteAccessSuccess = value; }
        }
        public ObservableCollection<string> TemporaryCurrentRestrictions { get; set; }
        public ObservableCollection<string> CurrentRestrictions 
        {
            get
            {
                return _currentRestrictions;
            }
            set
            {
                _currentRestrictions = value;
            }
        }
        public string AccessRestrictionAddress
        {
            get
            {
                return _AccessRestrictionAddress;
            }
            set
            {
                // Only AccessRestrictionHostNonEmpty is notified, so code that clears the address
                // also raises the notice for AccessRestrictionAddress itself.
                if (_AccessRestrictionAddress != value)
                {
                    _AccessRestrictionAddress = value;
                    OnPropertyChanged(nameof(AccessRestrictionHostNonEmpty));
                }
            }
        }
        public bool AccessFromRemoteClientEnabled
        {
            get
            {
                return _isAccessFromRemote;
            }
            set
            {
                if (_isAccessFromRemote != value)
                {
                    _isAccessFromRemote = value;
                    // A user toggle is sent to the server straight away; a value loaded by Refresh
                    // is not.
                    if (TriggerCheckbox)
                    {
                        SetAccessFromRemoteClient(_isAccessFromRemote);
                    }
                }
            }
        }
        public bool AccessRestrictionHostNonEmpty
        {
            get
            {
                // Null and the empty string both count as empty, which is also the starting state
                // since the field is never initialised.
                return !string.IsNullOrEmpty(_AccessRestrictionAddress);
            }
        }

        // Sets the access mode of the host machine as it receives requests from remote client machines.
        // Enabled - all remote clients can send requests to this host to get this license
        // Disabled - no remote clients can get licenses from this host
        private void SetAccessFromRemoteClient(bool enabled)
        {
            // True maps to AnyOne and false to NoOne; no other mode is ever sent from this class.
            AccessRestrictionMode accessRestrictionMode = enabled ? AccessRestrictionMode.AnyOne : AccessRestrictionMode.NoOne;
            EnableAccessFromRemoteClientRequest requestAccess = new EnableAccessFromRemoteClientRequest()
            {
                Access = accessRestrictionMode
            };
            AppToServerClient.EnableAccessFromRemoteClient(requestAccess);
        }
        public SetupHostLicenseViewModel(IAppToServerFactory appToServerFactory, IMediator navigationMediator, INotificationManager notificationManager)
        {
            _mediator = navigationMediator;
            _notificationManager = notificationManager;
            // Created before the server reads below that depend on it.
            AppToServerClient = appToServerFactory.CreateClient();
            BackButtonCommand = new DelegateCommand(BackButtonClicked);
            OpenACCCommand = new DelegateCommand(OpenACC);
            AddAllowAccessRestrictionHostCommand = new AwaitableDelegateCommand(AddAllowHostAsync);
            AddDenyAccessRestrictionHostCommand = new AwaitableDelegateCommand(AddDenyHostAsync);
            RemoveSelectedCommand = new AwaitableDelegateCommand(RemoveSelected);
            RefreshHostPageCommand = new DelegateCommand(RefreshHostPage);
            // Field written directly so the mode read at startup is not sent back through the
            // setter.
            _isAccessFromRemote = IsAccessFromRemoteClientEnabled();
            // Must exist before GetCurrentRestrictions clears and fills it.
            _currentRestrictions = new ObservableCollection<string>();
            GetCurrentRestrictions();
        }

        private void GetCurrentRestrictions()
        {
            // Refilled in place, so a bound list sees Clear and Add notices rather than a new
            // collection.
            _currentRestrictions.Clear();
            GetAccessRestrictionsRequest getAccessRestrictionsRequest = new GetAccessRestrictionsRequest();
            // Synchronous call; the constructor, Refresh and the add path all wait here for the
            // reply.
            GetAccessRestrictionsReply getAccessRestrictionsReply = AppToServerClient.GetAccessRestrictions(getAccessRestrictionsRequest);
            foreach (string host in getAccessRestrictionsReply.Hosts)
            {
                _currentRestrictions.Add(host);
            }
        }

        private async Task RemoveSelected()
        {
            // Does nothing when the list is empty.
            if (CurrentRestrictions.Count == 0)
            {
                return;
            }
            TemporaryCurrentRestrictions = CurrentRestrictions;
            TemporaryCurrentRestrictions.Remove(SelectedHost);
            // The server request runs on a thread-pool thread.
            await Task.Run(RemoveSelectedPrivateAsync);
        }
        private async Task RemoveSelectedPrivateAsync()
        {
            RemoveAccessRestrictionAddressRequest removeRestrictionsRequest = new RemoveAccessRestrictionAddressRequest();
            // Every host left in TemporaryCurrentRestrictions is put into one request.
            foreach (string host in TemporaryCurrentRestrictions)
            {
                removeRestrictionsRequest.HoststoRemove.Add(host);
            }
            RemoveAccessRestrictionAddressReply removeRestrictionsReply = await AppToServerClient.RemoveAccessRestrictionAddressAsync(removeRestrictionsRequest);
            // CurrentRestrictions is replaced only when the server reports success.
            if (removeRestrictionsReply.Success)
            {
                CurrentRestrictions = TemporaryCurrentRestrictions;
            }
        }
        // Opens the ACC configuration page for seamless configuration
        private void OpenACC()
        {
            ProcessStartHelper.OpenURL("http://localhost:1947/_int_/config_from.html");
        }
        private void BackButtonClicked()
        {
            AccessRestrictionAddress = "";
            // Raised explicitly because the AccessRestrictionAddress setter does not notify its
            // own name.
            OnPropertyChanged(nameof(AccessRestrictionAddress));
            // Asks the mediator to show HomePage.
            _mediator.Send(new NavigationRequest() { Page = AppPage.HomePage });
        }
        private bool IsAccessFromRemoteClientEnabled()
        {
            IsAccessFromRemoteClientEnabledRequest requestAccess = new IsAccessFromRemoteClientEnabledRequest();
            IsAccessFromRemoteClientEnabledReply replyAccess = AppToServerClient.IsAccessFromRemoteClientEnabled(requestAccess);
            // Any mode other than AnyOne reads as off.
            return replyAccess.Access == AccessRestrictionMode.AnyOne;
        }
        private async Task AddAllowHostAsync()
        {
            // Adds the typed host with the allow flag set, then clears the input; AddDenyHostAsync
            // does the same with the flag cleared.
            await AddHostAsync(true);
            AccessRestrictionAddress = "";
            OnPropertyChanged(nameof(AccessRestrictionAddress));
        }
        private async Task AddDenyHostAsync()
        {
            await AddHostAsync(false);
            AccessRestrictionAddress = "";
            OnPropertyChanged(nameof(AccessRestrictionAddress));
        }
        private async Task AddHostAsync(bool allow)
        {
            // Sends the current AccessRestrictionAddress text with the allow flag chosen by the
            // calling command.
            AddAccessRestrictionsRequest addHostsRequest = new AddAccessRestrictionsRequest()
            {
                Host = AccessRestrictionAddress,
                Allow = allow
            };
            AddAccessRestrictionsReply replyHost = await AppToServerClient.AddAccessRestrictionsAsync(addHostsRequest);
            // Reloads from the server whatever the reply says, so the list shows what the server
            // now reports.
            GetCurrentRestrictions();
        }
        private void RefreshHostPage()
        {
            Refresh();
        }
        /// <summary>
        /// Reloads the restriction list, then reads the access mode with TriggerCheckbox off so the
        /// setter stores it without calling SetAccessFromRemoteClient. The notice is raised
        /// explicitly because the setter raises none, and TriggerCheckbox is restored so later user
        /// toggles reach the server.
        /// </summary>
        public void Refresh()
        {
            GetCurrentRestrictions();
            TriggerCheckbox = false;
            AccessFromRemoteClientEnabled = IsAccessFromRemoteClientEnabled();
            OnPropertyChanged(nameof(AccessFromRemoteClientEnabled));
            TriggerCheckbox = true;
        }
    }
}
