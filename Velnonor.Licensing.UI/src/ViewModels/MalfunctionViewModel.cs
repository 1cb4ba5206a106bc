/*
 * Shows the licensing service's driver status code and description, and offers a command that
 * starts the service with admin rights. The constructor first reads the monitor's current
 * ServiceStatus, then subscribes to OnServiceStateChanged. On each event it recomputes the two
 * admin flags and raises change notifications for the status properties, which have no backing
 * fields. Dispose removes that subscription.
 */
using Velnonor.Licensing.Core.Monitor;
using Velnonor.Licensing.InTouchUtilities;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Models;
using System;
using System.Threading.Tasks;
using Velnonor.Licensing.UI.Commands;

namespace Velnonor.Licensing.UI.ViewModels;

public class MalfunctionViewModel : BaseViewModel, IDisposable
{
    /// <summary>
    /// At 5 or more recorded start attempts with a dead driver, the admin start is offered; at 4 it
    /// stays disabled.
    /// </summary>
    private const int MaxNumberOfTimesTheServerIsDownToRequestAdminPrivileges = 5;
    private readonly ILicensingMonitor _licensingMonitor;
    private readonly IMainThreadDispatcher _mainThreadDispatcher;
    private bool _isTryingToStartService;
    private bool _canRequestAdminPrivileges;

    public MalfunctionViewModel(
        ILicensingMonitor licensingMonitor,
        IMainThreadDispatcher mainThreadDispatcher)
    {
        // Built before UpdateAdminPrivilegesMode runs below, because that method raises
        // CanExecuteChanged on this command and would find it null otherwise.
        StartServiceAsAdminCommand = new ActionCommand(
            OnStartServiceAsAdminCommandExecuted,
            CanExecuteStartServiceAsAdminCommand);

        LicensingKbHaspDriverUrl = "Licensing_KB_HaspDriver";
        _licensingMonitor = licensingMonitor;
        _mainThreadDispatcher = mainThreadDispatcher;
        // Seeds both flags from the current status so the page is correct before the first
        // state-change event arrives.
        UpdateAdminPrivilegesMode(licensingMonitor.ServiceStatus);
        _licensingMonitor.OnServiceStateChanged += UpdateMalfunctionPageStatus;
    }

    public string LicensingKbHaspDriverUrl { get; }

    /// <summary>
    /// Read live from the monitor on every get, so the view only re-reads it when
    /// UpdateMalfunctionPageStatus raises its notification.
    /// </summary>
    public string StatusCode => _licensingMonitor.ServiceStatus.DriverStatus.StatusCode.ToString();

    public string StatusCodeDescription => _licensingMonitor.ServiceStatus.DriverStatus.LocalizedDescription;

    public bool HasDescription => !string.IsNullOrEmpty(StatusCodeDescription);

    public ActionCommand StartServiceAsAdminCommand { get; }

    public bool IsTryingToStartService
    {
        get => _isTryingToStartService;
        set
        {
            // Skips the notification when the value is unchanged, so repeated events with the same
            // status do not cause redundant view updates.
            if (_isTryingToStartService != value)
            {
                _isTryingToStartService = value;
                OnPropertyChanged(nameof(IsTryingToStartService));
            }
        }
    }

    public bool CanRequestAdminPrivileges
    {
        get => _canRequestAdminPrivileges;
        set
        {
            if (_canRequestAdminPrivileges != value)
            {
                _canRequestAdminPrivileges = value;
                OnPropertyChanged(nameof(CanRequestAdminPrivileges));
            }
        }
    }

    /// <summary>
    /// The three status properties are computed and have no setters, so this handler names them
    /// explicitly to make bindings refresh.
    /// </summary>
    private void UpdateMalfunctionPageStatus(object sender, ServiceStatus serviceStatus)
    {
        UpdateAdminPrivilegesMode(serviceStatus);
        OnPropertyChanged(nameof(StatusCode));
        OnPropertyChanged(nameof(StatusCodeDescription));
        OnPropertyChanged(nameof(HasDescription));
    }

    private void UpdateAdminPrivilegesMode(ServiceStatus serviceStatus)
    {
        IsTryingToStartService = serviceStatus.IsTryingToStartService;
        // Example: Alive false with 5 attempts gives true; Alive false with 3 attempts, or Alive
        // true with any count, gives false.
        CanRequestAdminPrivileges = !serviceStatus.DriverStatus.Alive
                                    && (serviceStatus.NumberOfAttemptsToStartService >= MaxNumberOfTimesTheServerIsDownToRequestAdminPrivileges);

        // Queued on the main thread so bound buttons re-query CanExecuteStartServiceAsAdminCommand
        // there; the returned task is not awaited.
        _mainThreadDispatcher.RunAsync(StartServiceAsAdminCommand.RaiseCanExecuteChanged);
    }

    private async void OnStartServiceAsAdminCommandExecuted()
    {
        // Runs the start on a thread-pool thread so the UI thread is not blocked while the service
        // starts.
        await Task.Run(WindowsServices.StartLicensingServiceAsAdmin);
    }

    private bool CanExecuteStartServiceAsAdminCommand()
    {
        return CanRequestAdminPrivileges;
    }

    public void Dispose()
    {
        // Without this, the monitor keeps a reference to this view model and keeps calling the
        // handler after the page is gone.
        _licensingMonitor.OnServiceStateChanged -= UpdateMalfunctionPageStatus;
    }
}
