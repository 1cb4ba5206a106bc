/*
 * Lists saved login selections against the licences held in the real-time cache. Every cache
 * change set, observed on the dispatcher, rebuilds the whole list from the repository. Each saved
 * entry is matched to the cache by its hasp id. A match yields real product details; a miss yields
 * a placeholder named after the product stored in the saved query. Cache state drives
 * AreLicensesLoaded, and removing an entry deletes it from both the repository and the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.Core.SavedLogin;
using Velnonor.Licensing.Persistence.Repositories;
using Velnonor.Licensing.UI.Commands;
using VELNONOR.Rx.Extensions.Schedulers;
using DynamicData.Binding;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Models;
using LibraryDynamicData = DynamicData;

namespace Velnonor.Licensing.UI.ViewModels.Settings;

public class ManageLicenseSelectionViewModel : BaseViewModel
{
    private ISavedLoginRepository _savedLoginRepository;
    private readonly IRealTimeCache _realTimeCache;
    private readonly ISchedulerProvider _schedulers;

    private bool _areLicensesLoaded;
    private readonly CompositeDisposable _disposables = [];

    public DelegateCommand CloseCommand { get; set; }
    public DelegateCommand<SavedLoginSelectionViewModel> RemoveEntryCommand { get; private set; }
    public IObservableCollection<SavedLoginSelectionViewModel> SavedLicenses { get; } = new ObservableCollectionExtended<SavedLoginSelectionViewModel>();

    /// <summary>
    /// Computed on every read and never notified on its own, so any change to SavedLicenses must be
    /// followed by RefreshBindings.
    /// </summary>
    public bool HasAnyLicense => SavedLicenses.Any();
    /// <summary>
    /// The setter refreshes both flags every time, even when the value is unchanged.
    /// </summary>
    public bool AreLicensesLoaded { get=>_areLicensesLoaded; set { _areLicensesLoaded = value; RefreshBindings(); } }


    public ManageLicenseSelectionViewModel(IRepositoryFactory repoFactory, IRealTimeCache realTimeCache, ISchedulerProvider scheduler)
    {
        _savedLoginRepository = repoFactory.CreateSavedLoginRepository();
        _realTimeCache = realTimeCache;
        _schedulers = scheduler;
        RemoveEntryCommand = new DelegateCommand<SavedLoginSelectionViewModel>(OnRemove);

        Initialize();
    }

    private void Initialize()
    {
        // Empty change sets are let through, so the saved selections are listed (as missing)
        // even while the cache holds no licence.
        _realTimeCache.Licenses
        .Connect(suppressEmptyChangeSets: false)
        .ObserveOn(_schedulers.Dispatcher)
        .Subscribe(OnLicensesChanged);
        
        // Only the Initialized state counts as loaded; every other state sets the flag false.
        _realTimeCache.CacheState.Subscribe(state => { AreLicensesLoaded = (state == CacheState.Initialized); });
    }

    /// <summary>
    /// Clears and rebuilds the list so that each saved login gives exactly one row.
    /// IsProductPresent stays false unless the hasp id is found in the cache.
    /// </summary>
    private void UpdateModel()
    {
        var savedLogins = _savedLoginRepository.GetAll();

        SavedLicenses.Clear();

        foreach(var login in savedLogins)
        {
            var license = _realTimeCache.Licenses.Lookup(login.SelectedHaspId);
            var selection = new SavedLoginSelectionViewModel()
            {
                Id = login.Id,
                IsProductPresent = false,
                SelectionFor = GetSelectionFor(login.LoginQuery)
            };
            
            if (license.HasValue)
            {
                var licenseModel = license.Value.ToViewModel();
                var product = licenseModel.Products.FirstOrDefault(x=>x.Id == login.SelectedProductId);
                selection.IsProductPresent = true;
                // Rows built here are read-only displays, so canBeUpdated is false.
                selection.SelectedProduct = new SimpleLicenseProductViewModel(login.SelectedHaspId,login.SelectedProductId,licenseModel, product!, canBeUpdated: false);
            }
            else
            {
                // If no product is found it's displayed like this
                selection.SelectedProduct = new SimpleLicenseProductViewModel(login.SelectedHaspId, LicenseModelHaspType.ProductKey, login.SelectedProductId, login.LoginQuery.SelectedProduct?.Name ?? string.Empty, string.Empty, false, null, false, false, false, 0, false);
            }

            SavedLicenses.Add(selection);
        }
    }

    /// <summary>
    /// Feature ids come first, then product names. If TextHelper returns a common text, that single
    /// entry replaces the whole list. A null query, or one with neither part set, gives an empty
    /// list; products "A" and "B" give ["A","B"] unless a common text is found.
    /// </summary>
    private static List<string> GetSelectionFor(SavedLoginQuery query)
    {
        var result = new List<string>();

        if(query == null || (query.LoginAllFeaturesQuery == null && query.LoginAnyProductQuery == null))
        {
            return result;
        }

        if(query.LoginAllFeaturesQuery != null)
        {
            result.AddRange(query.LoginAllFeaturesQuery.Select(f => f.Id.ToString()));
        }

        if(query.LoginAnyProductQuery != null)
        {
            result.AddRange(query.LoginAnyProductQuery.Select(p => p.Name));
        }

        var longestCommonText = TextHelper.GetLongestCommonText(result);
        if(longestCommonText != null)
        {
            return [longestCommonText];
        }

        return result;
    }

    /// <summary>
    /// The change set's contents are ignored; any change triggers a full rebuild.
    /// </summary>
    private void OnLicensesChanged(LibraryDynamicData.IChangeSet<LicenseModel, string> changes)
    {
        UpdateModel();
        RefreshBindings();
    }

    private void OnRemove(SavedLoginSelectionViewModel model)
    {
        // A null command parameter is ignored.
        if(model == null)
        {
            return;
        }

        // The entry is deleted from storage and from the list directly, with no rebuild from the
        // cache.
        _savedLoginRepository.RemoveById(model.Id);
        SavedLicenses.Remove(model);
        RefreshBindings();
    }

    private void RefreshBindings()
    {
        OnPropertyChanged(nameof(AreLicensesLoaded));
        OnPropertyChanged(nameof(HasAnyLicense));
    }
}

public class SavedLoginSelectionViewModel
{
    public Guid Id { get; set; }
    public SimpleLicenseProductViewModel SelectedProduct { get; set; }
    public IEnumerable<string> SelectionFor { get; set; }
    public bool IsProductPresent { get; set; }
}
