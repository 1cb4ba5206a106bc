/*
 * Shows the license products a caller allows and records which one the user picks. Cache licenses
 * that hold an allowed (license id, product id) pair are split into one row per allowed product.
 * The rows are sorted and bound into AvailableProductLicenses on the dispatcher, and the cache
 * state drives AreLicensesLoaded. Choosing a non-expired row sets SelectedProductLicense and
 * DialogResult and calls CloseWindow. The update command asks the licensing monitor to update an
 * expired row's license.
 */
using Velnonor.Licensing.Core.Monitor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using DynamicData;
using DynamicData.Binding;
using DynamicData.PLinq;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.UI.Comparers;
using Velnonor.Licensing.UI.Commands;
using Velnonor.Licensing.UI.Helpers;
using Velnonor.Licensing.UI.Models;
using VELNONOR.Rx.Extensions;
using VELNONOR.Rx.Extensions.Schedulers;

namespace Velnonor.Licensing.UI.ViewModels
{
    public class LicenseChooserViewModel : BaseViewModel
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly IRealTimeCache _realTimeCache;
        private readonly ILicensingMonitor _licensingMonitor;
        private readonly ISchedulerProvider _schedulers;

        private bool _areLicensesLoaded;
        private bool _rememberLogin;

        public SimpleLicenseProductViewModel SelectedProductLicense { get; private set; }
        /// <summary>
        /// This counts only rows that are already bound, so it is false both before the cache
        /// delivers and when no allowed product exists. AreLicensesLoaded tells those two cases
        /// apart.
        /// </summary>
        public bool HasAnyLicense => AvailableProductLicenses.Any();
        public IObservableCollection<SimpleLicenseProductViewModel> AvailableProductLicenses { get; } = new ObservableCollectionExtended<SimpleLicenseProductViewModel>();

        public ActionCommand<SimpleLicenseProductViewModel> ChooseProductLicenseCommand { get; }
        public ICommand UpdateExpiredProductLicenseCommand { get; }

        public LicenseChooserViewModel(IRealTimeCache realTimeCache,
            ILicensingMonitor licensingMonitor,
            ISchedulerProvider schedulers,
            IEnumerable<SimpleLicenseProduct> simpleLicenseProducts)
        {
            _realTimeCache = realTimeCache;
            _licensingMonitor = licensingMonitor;
            _schedulers = schedulers;
            SelectedProductLicense = null;
            // Cancel is the default, so a window closed without a choice reports Cancel and leaves
            // SelectedProductLicense null.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;

            ChooseProductLicenseCommand = new ActionCommand<SimpleLicenseProductViewModel>(OnChooseProductLicenseCommandExecuted, CanExecuteChooseProductLicenseCommand);

            // The command is always executable. The handler ignores a null item or a license that
            // is no longer in the cache.
            UpdateExpiredProductLicenseCommand = new ActionCommand<SimpleLicenseProductViewModel>(
                OnUpdateExpiredProductLicenseCommandExecuted,
                _ => true);

            ConnectToRealTimeCache(simpleLicenseProducts);
        }


        public void ConnectToRealTimeCache(IEnumerable<SimpleLicenseProduct> simpleLicenseProducts)
        {
            var comparer = new SimpleLicenseProductViewModelComparer();
            _realTimeCache
                .Licenses
                .Connect()
                .ObserveOn(_schedulers.Dispatcher)
                .Filter(model => IsLicenseInViewModel(simpleLicenseProducts, model), ParallelisationOptions.Default)
                .TransformMany(model => FromModel(model, simpleLicenseProducts), model => $"{model.LicenseId}_{model.LicenseProductId}_{model.LicenseProductName}")
                .DisposeMany()
                .SortAndBind(AvailableProductLicenses, comparer)
                .Subscribe(changes =>
                {
                    // Rows may change between expired and valid, so command state is re-evaluated
                    // on every change; the rows arrive after the load state, so HasAnyLicense too.
                    ChooseProductLicenseCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged(nameof(HasAnyLicense));
                })
                .AddToDisposables(_disposables);

            // AreLicensesLoaded is true only while the state is Initialized, and it returns to
            // false on any other state.
            _realTimeCache.CacheState.Subscribe(state => { AreLicensesLoaded = state == CacheState.Initialized; });
        }

        private static bool IsLicenseInViewModel(IEnumerable<SimpleLicenseProduct> simpleLicenseProducts, LicenseModel model)
        {
            return model.Products.Any(prod => IsValidLicenseProduct(simpleLicenseProducts, model.Id, prod.Id));
        }

        private static bool IsValidLicenseProduct(IEnumerable<SimpleLicenseProduct> simpleLicenseProducts, string licenseId, int prodModelId)
        {
            // Both ids must match in the same entry. License "7" with product 2 passes only if one
            // entry holds exactly 7 and 2, not if one entry holds 7 with 3 and another holds 2.
            return simpleLicenseProducts.Any(simpleLicProd => licenseId == simpleLicProd.LicenseId && prodModelId == simpleLicProd.LicenseProductId);
        }

        private IEnumerable<SimpleLicenseProductViewModel> FromModel(LicenseModel license, IEnumerable<SimpleLicenseProduct> simpleLicenseProducts)
        {
            var licViewModel = license.ToViewModel();
            
            return licViewModel
                .Products
                .Where(licProdViewModel => IsValidLicenseProduct(simpleLicenseProducts, licViewModel.Id, licProdViewModel.Id))
                .Select(licProdViewModel => CreateSimpleLicenseProductViewModel(simpleLicenseProducts, licViewModel, licProdViewModel))
                .ToList();
        }

        private SimpleLicenseProductViewModel CreateSimpleLicenseProductViewModel(IEnumerable<SimpleLicenseProduct> simpleLicenseProducts, LicenseViewModel licViewModel, LicenseProductViewModel licProdViewModel)
        {
            // First cannot fail here, because FromModel calls this only for products that passed
            // the same id check. If there are duplicate entries, the earliest one is used.
            var simpleLicenseProduct = simpleLicenseProducts
                .First(simpleLicenseProduct =>
                    simpleLicenseProduct.LicenseId == licViewModel.Id && simpleLicenseProduct.LicenseProductId == licProdViewModel.Id);

            // A row offers an update only for an expired product on a license that can be updated.
            // An expired product on a license that cannot be updated gets false.
            var isUpdatable = licProdViewModel.IsExpired && licViewModel.IsUpdatable;
            return new SimpleLicenseProductViewModel(simpleLicenseProduct.LicenseId, simpleLicenseProduct.LicenseProductId, licViewModel, licProdViewModel, isUpdatable);
        }

        public System.Windows.Forms.DialogResult DialogResult { get; private set; }

        /// <summary>
        /// Gets or sets action to close login window. Should be set by the window <see cref="System.Windows.Window"/>.
        /// </summary>
        public Action CloseWindow { get; set; }

        public bool RememberLogin
        {
            get => _rememberLogin;
            set
            {
                _rememberLogin = value;
                OnPropertyChanged(nameof(RememberLogin));
            }
        }

        public bool AreLicensesLoaded
        {
            get => _areLicensesLoaded;
            set
            {
                _areLicensesLoaded = value;
                OnPropertyChanged(nameof(AreLicensesLoaded));
                // HasAnyLicense is raised as well, so bindings that combine load state with row
                // presence read it again when loading finishes.
                OnPropertyChanged(nameof(HasAnyLicense));
            }
        }

        private void OnChooseProductLicenseCommandExecuted(SimpleLicenseProductViewModel license)
        {
            // Selection and result are set before CloseWindow, so a caller that reads them after
            // the window closes sees the choice. The window must have set CloseWindow, or this
            // call throws.
            SelectedProductLicense = license;
            DialogResult = System.Windows.Forms.DialogResult.OK;
            CloseWindow();
        }

        private static bool CanExecuteChooseProductLicenseCommand(SimpleLicenseProductViewModel license)
        {
            // Expired products cannot be chosen, nor nothing (a button asks before its parameter is bound).
            return license is { IsExpired: false };
        }

        private async void OnUpdateExpiredProductLicenseCommandExecuted(SimpleLicenseProductViewModel item)
        {
            if (item is null)
            {
                return;
            }

            // The row's license id is looked up again in the live cache, so the update uses the
            // current model rather than the one the row was built from.
            var lookup = _realTimeCache.Licenses.Lookup(item.LicenseId);
            if (!lookup.HasValue)
            {
                return;
            }

            try
            {
                // Exceptions are caught and traced because this method is async void. An exception
                // escaping it would be raised on the synchronization context instead of reaching a
                // caller.
                await _licensingMonitor.UpdateAsync(new List<LicenseModel> {lookup.Value});
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception);
            }
        }
    }
}
