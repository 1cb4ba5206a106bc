/*
 * Lists the license containers held in the real-time cache, sorted, and exposes a filtered view
 * that the page binds to. The cache stream turns each license into a view model and binds it into
 * AllLicenses; every change raises property notifications and re-evaluates the update-all command.
 * Setting Filter swaps the predicate behind Licenses and sends the same notifications. Commands
 * run per-license and per-product actions: online updates through the monitor, detach and return
 * dialogs, saving the request file from the server, and applying a chosen response file through
 * the server client. They also toggle each license's offline-activation panel. Cache subscriptions
 * are held in one disposable group that Dispose releases.
 */
using Velnonor.Licensing.Core.Monitor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows;
using DynamicData;
using DynamicData.Binding;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Mediator;
using Velnonor.Licensing.Core.Mediator.Requests;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.InTouchUtilities;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.UI.Comparers;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Models;
using Velnonor.Licensing.UI.Views.Controls;
using Microsoft.Win32;
using VELNONOR.Rx.Extensions;

namespace Velnonor.Licensing.UI.ViewModels;

public class LicensesViewModel : BaseViewModel, IDisposable
{
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    private readonly IMediator _mediator;
    /// <summary>
    /// Predicate that accepts every license. It is used at construction and for the All or unknown
    /// filter values.
    /// </summary>
    private readonly Func<LicenseViewModel, bool> _licenseAllFilter = _ => true;
    private Func<LicenseViewModel, bool> _licenseFilter;
    private readonly IRealTimeCache _cache;
    private bool _loadedLicenses;
    private readonly ILicensingMonitor _monitor;
    private readonly IMainThreadDispatcher _mainThreadDispatcher;
    private LicenseFilter _filter;
    /// <summary>
    /// Compared with HostName exactly to pick the licenses that update-all targets; any other host
    /// name is left out.
    /// </summary>
    private const string LocalMachine = "Local Machine";

    public AwaitableDelegateCommand<LicenseFilter> FilterLicensesCommand { get; set; }
    public AwaitableDelegateCommand<LicenseViewModel> UpdateCommand { get; set; }
    public ActionCommand UpdateAllCommand { get; set; }
    public ActionCommand<string> LinkCommand { get; set; }
    public AwaitableDelegateCommand<LicenseViewModel> C2VCommand { get; set; }
    public AwaitableDelegateCommand<LicenseViewModel> V2CCommand { get; set; }
    public AwaitableDelegateCommand<LicenseProductViewModel> DetachLicenseCommand { get; set; }
    public AwaitableDelegateCommand<LicenseProductViewModel> ReturnLicenseCommand { get; set; }
    public AwaitableDelegateCommand<LicenseViewModel> CancelOfflineCommand { get; set; }
    public AwaitableDelegateCommand<LicenseViewModel> ShowOfflineCommand { get; set; }
    public AwaitableDelegateCommand<LicenseViewModel> NavigateUpdateCommand { get; set; }

    public bool AreLicenseContainersAvailable => Licenses.Any();

    public IObservableCollection<LicenseViewModel> AllLicenses { get; set; }
    public IObservableCollection<LicenseViewModel> UpdatableLicenses { get; set; }

    public IEnumerable<LicenseViewModel> Licenses
    {
        get
        {
            // Applies the current predicate to a fresh snapshot on each read. A change
            // notification for Licenses is therefore enough to make the view re-query after a
            // filter or cache change.
            return AllLicenses.Where(_licenseFilter).ToList();
        }
    }

    public bool HasFilter => Filter != LicenseFilter.All;

    public bool IsFilterTrialChecked => Filter == LicenseFilter.Trial;

    public bool IsFilterPerpetualChecked => Filter == LicenseFilter.Perpetual;

    public bool IsFilterExpirationChecked => Filter == LicenseFilter.ExpirationDate;

    public bool IsFilterNetworkChecked => Filter == LicenseFilter.Network;

    public bool IsFilterTransferChecked => Filter == LicenseFilter.Transfer;

    public LicenseFilter Filter
    {
        get 
        { 
            return _filter;
        }
        set 
        { 
            // The predicate is replaced before the notifications fire, so bindings that re-read
            // Licenses already see the new filter.
            _filter = value;
            UpdateFilter();
            OnPropertyChanged(nameof(Filter));
            OnPropertyChanged(nameof(HasFilter));
        }
    }

    public bool LoadedLicenses
    {
        get
        {
            return _loadedLicenses;
        }
        set
        {
            _loadedLicenses = value;
            OnPropertyChanged(nameof(LoadedLicenses));
        }
    }

    public LicensesViewModel(IMainThreadDispatcher mainThreadDispatcher, ILicensingMonitor monitor, IRealTimeCache cache, IMediator mediator)
    {
        _mainThreadDispatcher = mainThreadDispatcher;
        _cache = cache;
        _mediator = mediator;
        _monitor = monitor;
        // Licenses is read through this predicate, so it is set before the cache subscription can
        // raise any notification.
        _licenseFilter = _licenseAllFilter;

        AppToServerClient = ClientFactory.CreateUiClient();
        
        AllLicenses = new ObservableCollectionExtended<LicenseViewModel>();

        // The assignment expression sets Filter, with all the side effects of its setter, and its
        // value becomes the task result.
        FilterLicensesCommand = new AwaitableDelegateCommand<LicenseFilter>(filter => { return Task.FromResult(Filter = filter); }, true);
        UpdateCommand = new AwaitableDelegateCommand<LicenseViewModel>(UpdateAsync, true);
        C2VCommand = new AwaitableDelegateCommand<LicenseViewModel>(GetC2V, true);
        V2CCommand = new AwaitableDelegateCommand<LicenseViewModel>(ApplyV2C, true);
        DetachLicenseCommand = new AwaitableDelegateCommand<LicenseProductViewModel>(DetachLicense, true);
        ReturnLicenseCommand = new AwaitableDelegateCommand<LicenseProductViewModel>(ReturnLicense, true);
        UpdateAllCommand = new ActionCommand(UpdateAll, CanUpdateAll);
        LinkCommand = new ActionCommand<string>(OpenLicenseInfoPage);
        CancelOfflineCommand = new AwaitableDelegateCommand<LicenseViewModel>(CancelOfflineActivation, false);
        ShowOfflineCommand = new AwaitableDelegateCommand<LicenseViewModel>(ShowOfflineActivation, false);
        NavigateUpdateCommand = new AwaitableDelegateCommand<LicenseViewModel>(OnNavigateUpdateURL, false);

        ConnectToRealTimeCache();
    }

    private void OpenLicenseInfoPage(string licenseId)
    {
        ProcessStartHelper.OpenURL("https://licensing-portal.example/LicenseInfo/License/" + licenseId);
    }

    public void ConnectToRealTimeCache()
    {
        // Each cache change set is turned into view models, kept in comparer order inside
        // AllLicenses, and then triggers the notifications. The subscription is added to
        // _disposables so Dispose stops it.
        _cache.Licenses.Connect()
            .Transform(x => x.ToViewModel())
            .SortAndBind(AllLicenses, new LicenseViewModelComparer())
            .Subscribe(_ => OnLicensesChanged())
            .AddToDisposables(_disposables);

        // LoadedLicenses becomes true only while the cache reports Initialized; any other state
        // sets it back to false.
        _cache.CacheState
            .Subscribe(state => LoadedLicenses = state == CacheState.Initialized)
            .AddToDisposables(_disposables);
    }

    private void OnLicensesChanged()
    {
        OnPropertyChanged(nameof(Licenses));
        OnPropertyChanged(nameof(AreLicenseContainersAvailable));
        // The command's can-execute state depends on each license's IsIdle, so it is re-raised on
        // every change, through the main-thread dispatcher.
        _mainThreadDispatcher.RunAsync(UpdateAllCommand.RaiseCanExecuteChanged);
    }

    private Task DetachLicense(LicenseProductViewModel model)
    {
        // Copies the product's identity, features, host and detach limit into the dialog model,
        // which gets the shared server client to do the detach.
        var content = new DetachLicenseViewModel(AppToServerClient)
        {
            Id = model.Id,
            HostName = model.License.HostName,
            Features = model.Features,
            Name = model.Name,
            License = model.License,
            MaxDetachDays = model.MaxDetachDays
        };
        var detachLicenseView = new DetachLicenseView(content)
        {
            DataContext = content,
            Owner = Application.Current.MainWindow
        };
        detachLicenseView.Activate();
        detachLicenseView.ShowDialog();
        // ShowDialog blocks until the dialog closes. Only then are the list notifications raised
        // and navigation sent back to the Licenses page.
        OnLicensesChanged();
        _mediator.Send(new NavigationRequest { Page = AppPage.Licenses });
        return Task.FromResult(true);
    }

    private Task ReturnLicense(LicenseProductViewModel model)
    {
        var content = new ReturnLicenseViewModel(AppToServerClient)
        {
            Id = model.Id,
            ParentHostName = model.ParentHostName,
            Features = model.Features,
            Name = model.Name,
            License = model.License
        };
        var returnLicenseView = new ReturnLicenseView
        {
            DataContext = content,
            Owner = Application.Current.MainWindow
        };
        returnLicenseView.Activate();
        returnLicenseView.ShowDialog();
        OnLicensesChanged();
        _mediator.Send(new NavigationRequest
        {
            Page = AppPage.Licenses
        });
        return Task.FromResult(true);
    }

    private static Task OnNavigateUpdateURL(LicenseViewModel model)
    {
        string statusUrl = Velnonor.Licensing.I18n.Properties.Resources.OfflineUpdate_WebPortal;

        try
        {
            // Opens the localized portal address with the shell's default handler.
            Process.Start(new ProcessStartInfo(statusUrl) { UseShellExecute = true, Verb = "open" });
            return Task.FromResult(true);
        }
        catch (Exception ex)
        {
            // A failure to start the handler is shown in a non-modal error prompt owned by the
            // main window, and the task result is false.
            var dialog = new PromptDialogControl();
            var messageModel = new MessageViewModel(Velnonor.Licensing.I18n.Properties.Resources.LicensingWizard_OfflineActivation, MessageType.Error, DialogMode.Ok)
            {
                Message = ex.Message
            };

            dialog.DataContext = messageModel;
            dialog.Owner = Application.Current.MainWindow;
            dialog.Show();
            return Task.FromResult(false);
        }
    }

    private bool CanUpdateAll()
    {
        // Enabled only when every targeted license is idle. With no targeted licenses, All is
        // true, so the command stays enabled.
        return GetUpdatableLicenses().All(l => l.IsIdle);
    }

    private IEnumerable<LicenseViewModel> GetUpdatableLicenses()
    {
        // Takes a snapshot of AllLicenses before filtering. It keeps local-machine containers that
        // have at least one product and whose first product has ParentId "0", meaning it has no
        // parent.
        return AllLicenses
            .ToList()
            .Where(lic => lic.HostName == LocalMachine
                && lic.Products.Count != 0
                && lic.Products.First().ParentId == "0");
    }

    private async void UpdateAll()
    {
        // Runs as async void so the ActionCommand can call it. Errors are caught inside
        // UpdateAllAsync and never reach this method.
        await UpdateAllAsync(GetUpdatableLicenses());
    }

    private async Task<bool> UpdateAllAsync(IEnumerable<LicenseViewModel> licensesToUpdate)
    {
        bool isUpdated = false;

        try
        {
            // Sends every targeted license as a DTO in one monitor call. Any exception is written
            // to trace and makes the result false rather than failing the command.
            await _monitor.UpdateAsync(
                licensesToUpdate
                .Select(a => a.ToDto())
                .ToList()
                );
            isUpdated = true;
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex);
        }

        return isUpdated;
    }

    private Task GetC2V(LicenseViewModel model)
    {
        try
        {
            // The result is true even when the user cancels the save dialog. It is false only when
            // the server request or the file write throws.
            ExtractAndSave(model.Id);
            return Task.FromResult(true);
        }
        catch (Exception)
        {
            return Task.FromResult(false);
        }
    }

    private void ExtractAndSave(string key)
    {
        string selectedFilename = SelectFilenameToSave(key);
        // The server is asked for the content only after the user picks a file; a cancelled dialog
        // writes nothing.
        if (!string.IsNullOrEmpty(selectedFilename))
        {
            var getC2VContentReply = AppToServerClient.GetC2VContent(new GetC2VContentRequest { Key = key }, Metadata);
            System.IO.File.WriteAllText(selectedFilename, getC2VContentReply.FileContent);
        }
    }

    private string SelectFilenameToSave(string key)
    {
        var dialog = new System.Windows.Forms.SaveFileDialog();
        // Suggests the license key, an underscore and a 14-digit local timestamp as the file name,
        // with the .c2v extension.
        dialog.FileName = key + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".c2v";
        dialog.Filter = Velnonor.Licensing.I18n.Properties.Resources.General_CustomerToVendorFileFilter;
        dialog.Title = Velnonor.Licensing.I18n.Properties.Resources.General_SaveInformationFile;
        // Null tells ExtractAndSave that the user cancelled.
        if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            return null;
        return dialog.FileName;
    }

    private Task ShowOfflineActivation(LicenseViewModel model)
    {
        model.IsOfflineActivationShown = true;
        return Task.FromResult(false);
    }

    private Task ApplyV2C(LicenseViewModel model)
    {
        var dialog = new System.Windows.Forms.OpenFileDialog();
        dialog.Filter = Velnonor.Licensing.I18n.Properties.Resources.General_VendorToCustomerFileFilter;
        dialog.Title = Velnonor.Licensing.I18n.Properties.Resources.General_OpenUpdateFile;

        var dialogResult = dialog.ShowDialog();
        if (dialogResult == System.Windows.Forms.DialogResult.OK)
        {
            // The whole file is read into memory. It is accepted only if it contains a fixed
            // marker substring; anything else gets the invalid-file prompt.
            var v2cContent = System.IO.File.ReadAllText(dialog.FileName);

            // Simple validation
            if (v2cContent.Contains("hasp_info"))
            {
                // Do the update
                var results = AppToServerClient.UpdateLicenceFromFile(new UpdateLicenceFromFileRequest { V2CContent = v2cContent });

                // Success means at least one result reports UpdateApplied. The offline panel is
                // then hidden through the cancel command as well as directly; in every other case
                // the panel stays as it was.
                if (results.Results.Any(x => x.Result == Service.Library.Common.UpdateResultEnum.UpdateApplied))
                {
                    CancelOfflineCommand.Execute(model);
                    model.IsOfflineActivationShown = false;
                    return Task.FromResult(true);
                }

                return Task.FromResult(false);
            }
            else
            {
                // An invalid file closes the offline panel and shows a non-modal information
                // prompt instead of contacting the server.
                model.IsOfflineActivationShown = false;
                var content = new PromptDialogControl();
                var messageModel = new MessageViewModel(Velnonor.Licensing.I18n.Properties.Resources.LicensingWizard_InvalidV2CFile, MessageType.Information, DialogMode.Ok) { Message = Velnonor.Licensing.I18n.Properties.Resources.General_UpdateFailed };

                content.DataContext = messageModel;
                content.Owner = Application.Current.MainWindow;
                content.Show();
                return Task.FromResult(false);
            }
        }

        return Task.FromResult(false);
    }

    private Task CancelOfflineActivation(LicenseViewModel arg)
    {
        // Clears the panel flag; the value of that assignment, false, becomes the task result.
        return Task.FromResult(arg.IsOfflineActivationShown = false);
    }

    private async Task UpdateAsync(LicenseViewModel model)
    {
        if (model != null)
        {
            try
            {
                // Updates just this license through the monitor. A null model does nothing, and
                // errors are only written to trace.
                await _monitor.UpdateAsync(new List<Core.Infrastructure.LicenseModel> { model.ToDto() });
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
        }
    }

    private void UpdateFilter()
    {
        switch (Filter)
        {
            case LicenseFilter.Trial:
                _licenseFilter = licenseViewModel => licenseViewModel.IsTrial;
                break;
            case LicenseFilter.Perpetual:
                _licenseFilter = licenseViewModel => licenseViewModel.LicenseType == LicenseModelType.Perpetual;
                break;
            case LicenseFilter.ExpirationDate:
                // Expiration-date and time-period licenses both appear under the ExpirationDate
                // filter.
                _licenseFilter = licenseViewModel => licenseViewModel.LicenseType == LicenseModelType.ExpirationDate || licenseViewModel.LicenseType == LicenseModelType.TimePeriod;
                break;
            case LicenseFilter.Transfer:
                _licenseFilter = licenseViewModel => licenseViewModel.IsRehostable;
                break;
            case LicenseFilter.Network:
                _licenseFilter = licenseViewModel => licenseViewModel.IsNetwork;
                break;
            case LicenseFilter.All:
            default:
                _licenseFilter = _licenseAllFilter;
                break;
        }
        // Raises the same notifications as a cache change so the view re-reads Licenses with the
        // new predicate.
        OnLicensesChanged();
    }

    public void Refresh()
    {
        // Hides the offline panel only on licenses that pass the current filter; licenses filtered
        // out keep their state.
        foreach (var license in Licenses)
        {
            CancelOfflineActivation(license);
        }
    }

    public void Dispose()
    {
        // Ends the cache subscriptions, so AllLicenses stops receiving updates.
        _disposables?.Dispose();
    }
}
