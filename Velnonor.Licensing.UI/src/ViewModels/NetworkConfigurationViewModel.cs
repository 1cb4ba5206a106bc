/*
 * Loads the network licensing configuration from the service and presents it as bindable flags,
 * two string lists and a result code, then sends the user's changes back. Every change command
 * follows the same path: it returns early while `_isRefreshing` is set, sends one request through
 * `AppToServerClient`, and then awaits `Refresh` so the view shows what the service now holds.
 * `Refresh` brackets its work with `IsRefreshing`. The constructor builds all commands before it
 * queues the first `Refresh` on the dispatcher. A few commands only open local web pages and never
 * touch the service client.
 */
using DynamicData;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Helpers;
using VELNONOR.Utils.ExtensionMethods;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Velnonor.Licensing.UI.ViewModels;

public class NetworkConfigurationViewModel : BaseViewModel
{
    /// <summary>
    /// Each section name becomes the page file name in the local web address built by the matching
    /// Open method. For example, `OpenAccClient` puts this value before `.html`.
    /// </summary>
    private const string LicenseServerSection = "config_to";
    private const string AccessRestrictionsSection = "config_from";
    private const string LoginSection = "login";

    private readonly IMainThreadDispatcher _mainThreadDispatcher;
    /// <summary>
    /// `HasError`, `HasPasswordError` and `HasGenericError` read this field directly, so they
    /// change only when the `ResultCode` setter runs.
    /// </summary>
    private ResultCodes _resultCode;
    private bool _isRefreshing;
    private bool _configSelector;
    private bool _accessToRemoteServers;
    private bool _accessFromRemoteClients;
    private string _selectedServer;
    private string _selectedRestriction;
    private string _accessRestrictionAddress;
    private string _licenseServerAddress;

    /// <summary>
    /// This is static and computed on every read, so the machine name is formatted into the
    /// resource text each time a binding asks for it.
    /// </summary>
    public static string NetworkConfigureText => string.Format(
        Resources.NetworkConfiguration_Title,
        EnvironmentHelper.MachineName);

    public static string HostMachineSetupHeaderText => string.Format(
        Resources.LicensingWizard_HostMachineSetup,
        EnvironmentHelper.MachineName);

    public ResultCodes ResultCode
    {
        get => _resultCode;
        set
        {
            // Every setter here skips equal values, so bindings get no redundant notifications.
            if (_resultCode == value) { return; }

            _resultCode = value;
            OnPropertyChanged();
            // The three derived error flags depend only on the result code and are refreshed with
            // it.
            OnPropertyChanged(nameof(HasError));
            OnPropertyChanged(nameof(HasPasswordError));
            OnPropertyChanged(nameof(HasGenericError));
        }
    }

    /// <summary>
    /// Example: `Success` gives `HasError` false. `HaspPasswordRequired` gives `HasError` true,
    /// `HasPasswordError` true and `HasGenericError` false. Any other code makes both `HasError`
    /// and `HasGenericError` true.
    /// </summary>
    public bool HasError => _resultCode != ResultCodes.Success;

    public bool HasPasswordError => _resultCode == ResultCodes.HaspPasswordRequired;

    /// <summary>
    /// A password-required code counts as an error but is shown apart from other errors.
    /// </summary>
    public bool HasGenericError => _resultCode != ResultCodes.Success && !HasPasswordError;

    public bool IsRefreshing
    {
        get => _isRefreshing;
        set
        {
            if (_isRefreshing == value) { return; }

            _isRefreshing = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// This is a plain notifying flag for the view. The shown code only sets it to false in the
    /// constructor.
    /// </summary>
    public bool ConfigSelector
    {
        get => _configSelector;
        set
        {
            if (_configSelector == value) { return; }

            _configSelector = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// `Refresh` sets this from the reply. The user's changes go through the Enable and Disable
    /// commands, which re-read it from the service afterwards.
    /// </summary>
    public bool IsAccessToRemoteServersEnabled
    {
        get => _accessToRemoteServers;
        set
        {
            if (_accessToRemoteServers == value) { return; }

            _accessToRemoteServers = value;
            OnPropertyChanged();
        }
    }

    public bool IsAccessFromRemoteClientsEnabled
    {
        get => _accessFromRemoteClients;
        set
        {
            if (_accessFromRemoteClients == value) { return; }

            _accessFromRemoteClients = value;
            OnPropertyChanged();
        }
    }

    public string SelectedServer
    {
        get => _selectedServer;
        set
        {
            if (_selectedServer == value) { return; }

            _selectedServer = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsRemoveSelectedServerEnabled));
        }
    }

    /// <summary>
    /// Removal needs a selection; null or empty leaves the command's target disabled.
    /// </summary>
    public bool IsRemoveSelectedServerEnabled => !string.IsNullOrEmpty(_selectedServer);

    public string SelectedRestriction
    {
        get => _selectedRestriction;
        set
        {
            if (_selectedRestriction == value) { return; }

            _selectedRestriction = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsRemoveSelectedHostEnabled));
        }
    }

    /// <summary>
    /// This mirrors `IsRemoveSelectedServerEnabled` for the restrictions list and is refreshed by
    /// the `SelectedRestriction` setter.
    /// </summary>
    public bool IsRemoveSelectedHostEnabled => !string.IsNullOrEmpty(_selectedRestriction);

    /// <summary>
    /// The setter also notifies `IsAccessRestrictionHostNonEmpty`. That property is declared
    /// further down but depends only on this field.
    /// </summary>
    public string AccessRestrictionAddress
    {
        get => _accessRestrictionAddress;
        set
        {
            if (_accessRestrictionAddress == value) { return; }

            _accessRestrictionAddress = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsAccessRestrictionHostNonEmpty));
        }
    }

    public string LicenseServerAddress
    {
        get => _licenseServerAddress;
        set
        {
            if (_licenseServerAddress == value) { return; }

            _licenseServerAddress = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsLicenseServerAddressNonEmpty));
        }
    }

    /// <summary>
    /// The view can use this to enable adding a server. `AddServer` checks the same emptiness
    /// itself, so an empty address never reaches the service.
    /// </summary>
    public bool IsLicenseServerAddressNonEmpty => !string.IsNullOrEmpty(_licenseServerAddress);

    public ActionCommand OpenClientAccCommand { get; set; }

    public ActionCommand EnableAccessToRemoteServerCommand { get; set; }

    public ActionCommand DisableAccessToRemoteServerCommand { get; set; }

    public ActionCommand AddServerCommand { get; set; }

    public ActionCommand RemoveSelectedServerCommand { get; set; }

    /// <summary>
    /// `Refresh` clears and refills this collection in place, so the view keeps the same instance
    /// across reloads.
    /// </summary>
    public ObservableCollection<string> Servers { get; set; } = new ObservableCollection<string>();

    public bool IsAccessRestrictionHostNonEmpty => !string.IsNullOrEmpty(_accessRestrictionAddress);

    public ActionCommand OpenHostAccCommand { get; set; }

    public ActionCommand EnableAccessFromRemoteClientsCommand { get; set; }

    public ActionCommand DisableAccessFromRemoteClientsCommand { get; set; }

    public ActionCommand AllowHostCommand { get; set; }

    public ActionCommand DenyHostCommand { get; set; }

    public ActionCommand RemoveSelectedHostCommand { get; set; }

    public ActionCommand RefreshPageCommand { get; set; }

    public ObservableCollection<string> Restrictions { get; set; } = new ObservableCollection<string>();

    public ActionCommand OpenAccLoginCommand { get; set; }

    public ActionCommand OpenPasswordKbaCommand { get; set; }

    #region Constructors

    /// <summary>
    /// The dispatcher is stored first because the last step of the constructor uses it to queue the
    /// initial load.
    /// </summary>
    public NetworkConfigurationViewModel(
        IMainThreadDispatcher dispatcher)
    {
        _mainThreadDispatcher = dispatcher;

        // The service client is built here rather than injected, so each view model holds its own.
        AppToServerClient = ClientFactory.CreateUiClient();
        ConfigSelector = false;

        OpenClientAccCommand = new ActionCommand(OpenAccClient);

        // Enable and Disable share one method, which receives true or false.
        EnableAccessToRemoteServerCommand = new ActionCommand(async () => await ChangeAccessToRemoteServers(true));

        DisableAccessToRemoteServerCommand = new ActionCommand(async () => await ChangeAccessToRemoteServers(false));

        AddServerCommand = new ActionCommand(async () => await AddServer());

        RemoveSelectedServerCommand = new ActionCommand(async () => await RemoveSelectedServer());

        OpenHostAccCommand = new ActionCommand(OpenAccHost);

        EnableAccessFromRemoteClientsCommand = new ActionCommand(async () => await ChangeAccessFromRemoteClients(true));

        DisableAccessFromRemoteClientsCommand = new ActionCommand(async () => await ChangeAccessFromRemoteClients(false));

        // Allow and Deny share one method, which receives true or false as the `Allow` value of
        // the request.
        AllowHostCommand = new ActionCommand(async () => await AddAccessRestriction(true));

        DenyHostCommand = new ActionCommand(async () => await AddAccessRestriction(false));

        RemoveSelectedHostCommand = new ActionCommand(async () => await RemoveSelectedHost());

        RefreshPageCommand = new ActionCommand(async () => await Refresh());

        OpenAccLoginCommand = new ActionCommand(OpenAccLogin);

        OpenPasswordKbaCommand = new ActionCommand(OpenPasswordKba);

        // The first load is queued on the UI thread, as Refresh fills collections bound to the
        // view.
        _mainThreadDispatcher.RunAsync(Refresh);

    }
    #endregion

    /// <summary>
    /// Three callers use this method: the constructor's first load, `RefreshPageCommand`, and the
    /// end of every change command. As a result, the lists and flags always come from a fresh
    /// `GetConfiguration` reply rather than from local edits.
    /// </summary>
    public async Task Refresh()
    {
        // While this is true, every change command returns early, so toggles set during loading do
        // not write back to the service.
        IsRefreshing = true;

        var request = new GetConfigurationRequest();
        var reply = await AppToServerClient.GetConfigurationAsync(request);

        // Lists and flags are still replaced when the result is an error, using whatever the reply
        // carries.
        ResultCode = reply.Result;

        Restrictions.Clear();
        // Clearing before adding replaces the list instead of appending to it. The `Select` passes
        // each reply item through unchanged.
        Restrictions.AddRange(reply.AccessRestrictions.Select(x => x));

        Servers.Clear();
        Servers.AddRange(reply.ServerAddresses.Select(x => x));

        // Only Secure counts as enabled; any other mode shows as disabled.
        IsAccessFromRemoteClientsEnabled = reply.AccessFromRemoteClients == AccessRestrictionMode.Secure;
        // Unlike access from clients, this reply value is already a boolean and is copied as is.
        IsAccessToRemoteServersEnabled = reply.AccessToRemoteServers;

        // The flag is reset only after every bound value has been written, so the change-command
        // guards stay active through all the assignments above.
        IsRefreshing = false;
    }

    private void OpenAccLogin()
    {
        // `LoginSection` forms the page name. This method and the two Open methods below only
        // launch a URL and send nothing to the service.
        ProcessStartHelper.OpenURL($"http://localhost:1947/_int_/{LoginSection}.html");
    }

    private void OpenPasswordKba()
    {
        // This link comes from localized resources rather than from a section constant, unlike the
        // other three pages.
        ProcessStartHelper.OpenURL(Resources.NetworkConfiguration_PasswordRequired_Link);
    }

    private void OpenAccClient()
    {
        ProcessStartHelper.OpenURL($"http://localhost:1947/_int_/{LicenseServerSection}.html");
    }

    private void OpenAccHost()
    {
        ProcessStartHelper.OpenURL($"http://localhost:1947/_int_/{AccessRestrictionsSection}.html");
    }

    /// <summary>
    /// `enabled` comes from the command that fired: true for Enable and false for Disable.
    /// </summary>
    private async Task ChangeAccessToRemoteServers(bool enabled)
    {
        // Skipped during refresh, because setting the bound flags from the reply can fire these
        // commands.
        if (_isRefreshing) { return; }

        var request = new EnableRemoteAccessRequest() { Enable = enabled };
        // The switch then shows the state the service holds, as after adding a server.
        await AppToServerClient.EnableRemoteAccessAsync(request);
        await Refresh();
    }

    private async Task ChangeAccessFromRemoteClients(bool enabled)
    {
        if (_isRefreshing) { return; }

        // The mapping is the reverse of the one in `Refresh`. True sends `Secure`, which reads
        // back as enabled, and false sends `AnyOne`, which reads back as disabled.
        var request = new EnableAccessFromRemoteClientRequest
        {
            Access = enabled ? AccessRestrictionMode.Secure : AccessRestrictionMode.AnyOne
        };

        await AppToServerClient.EnableAccessFromRemoteClientAsync(request);
        await Refresh();
    }

    private async Task AddServer()
    {
        // An empty or null address returns before any request is sent. For example, an empty input
        // field does nothing.
        if (LicenseServerAddress.IsNullOrEmpty() || _isRefreshing){ return; }

        var request = new AddServerAddressRequest() { ServerAddress = LicenseServerAddress };
        await AppToServerClient.AddServerAddressAsync(request);

        // The input is cleared only after the add call returns; a failing call leaves it in place.
        LicenseServerAddress = "";
        await Refresh();
    }

    private async Task RemoveSelectedServer()
    {
        // Removal without a selection is a no-op. This matches `IsRemoveSelectedServerEnabled` for
        // the view.
        if (SelectedServer.IsNullOrEmpty() || _isRefreshing) { return; }

        // Removal rewrites the whole list; List.Remove drops only the first equal entry, so with
        // duplicates one copy stays.
        var servers = Servers.ToList();
        servers.Remove(SelectedServer);

        // The new list is sent whole. The service then stores exactly the remaining entries in
        // their current order.
        var request = new SetServerAddressesRequest();
        request.Addresses.AddRange(servers);

        await AppToServerClient.SetServerAddressesAsync(request);

        await Refresh();
    }

    /// <summary>
    /// The host text is sent as entered, and `allow` decides whether it is added as an allowed or a
    /// denied host.
    /// </summary>
    private async Task AddAccessRestriction(bool allow)
    {
        if (AccessRestrictionAddress.IsNullOrEmpty() || _isRefreshing) { return; }

        var request = new AddAccessRestrictionsRequest() { Host = AccessRestrictionAddress, Allow = allow };
        await AppToServerClient.AddAccessRestrictionsAsync(request);

        // As with servers, the input is cleared only after the add call returns.
        AccessRestrictionAddress = "";
        await Refresh();
    }

    private async Task RemoveSelectedHost()
    {
        // The same guard applies as for servers. Without a selected entry, no request is sent.
        if (SelectedRestriction.IsNullOrEmpty() || _isRefreshing) { return; }

        var hosts = Restrictions.ToList();
        // Same full-list rewrite as for servers: the remaining hosts replace the stored
        // restrictions.
        hosts.Remove(SelectedRestriction);

        var request = new SetAccessRestrictionsRequest();
        request.AccessRestrictions.AddRange(hosts);

        await AppToServerClient.SetAccessRestrictionsAsync(request);

        await Refresh();
    }
}
