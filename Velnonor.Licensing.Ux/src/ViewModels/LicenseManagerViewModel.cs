/*
 * Drives a license manager window by holding the product rows on screen and exposing the commands
 * its buttons bind to. Each command hands its work to the license manager, license updater or
 * key-transfer service passed in at construction. The product list is rebuilt from the given
 * products, the locally found features and the currently logged-in products, first at construction
 * and again after each action that can change licenses. A per-user ProductOrder.txt under the
 * roaming application data folder, one product Id per line, seeds and stores the order shown in
 * the settings dialog. Offline license exchange writes .c2v files from the updater and reads .v2c
 * files back into it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Ux.Views;
using Microsoft.Win32;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.ViewModels
{
    /// <summary>
    /// Raises its own PropertyChanged event; within this class only IsOptionsPanelExpanded and
    /// ProductDetails raise it, while the other properties are set in the constructor or by the
    /// view.
    /// </summary>
    public class LicenseManagerViewModel : BaseLicensingViewModel, System.ComponentModel.INotifyPropertyChanged
    {        
        #region Private fields

        /// <summary>
        /// The full product set given at construction; it is never replaced, so every refresh and
        /// every reordering starts from this same set.
        /// </summary>
        private readonly IEnumerable<LicenseProduct> _products;
        /// <summary>
        /// Login results passed to the product list provider on each refresh, together with the
        /// live list from the license manager.
        /// </summary>
        private readonly List<LoginLicenseResult> _loggedInProducts;

        private readonly ILicenseManager _licenseManager;
        private readonly ILicenseUpdater _licenseUpdater;
        private readonly IKeyTransferManager _keyTransferManager;

        /// <summary>
        /// Forwarded unchanged to GetProductList on every refresh.
        /// </summary>
        private readonly bool _productsAreFromTrial;
        /// <summary>
        /// Native handle of the hosting window; it is used as the owner for the key transfer,
        /// updater and activation dialogs.
        /// </summary>
        private readonly IntPtr _parentHandle;

        private bool _isOptionsPanelExpanded;
        private string _productDetails;
        
        /// <summary>
        /// Holds LoginAndCheckIfValid in the revalidation delegate type; it is assigned as the last
        /// step of the constructor.
        /// </summary>
        private LicensingFacade.RevalidationDelegate _handle;

        /// <summary>
        /// Set by the first Dispose call so that later calls return at once.
        /// </summary>
        private bool _disposed;
        #endregion

        /// <summary>
        /// Assignment order matters: the trial data and TrialFeature are set before the first
        /// refresh, and ProductItems must exist before RefreshProductList fills it.
        /// </summary>
        public LicenseManagerViewModel(string applicationName, string applicationCode, string applicationVersion,
            int trialFeature, string c2VContent, IEnumerable<LicenseProduct> products, List<LoginLicenseResult> loggedInProducts,
            ILicenseManager licenseManager, ILicenseUpdater licenseUpdater, 
            IKeyTransferManager keyTransferManager, int trialLength, TemporaryFeatureInfo trialInfo, 
            bool productsAreFromTrial, bool isOptionsPanelExpanded,
             bool isReleaseButtonVisible, bool isSettingsButtonVisible,
            bool isStartTrialOptionVisible, string currentCultureName, IntPtr parentHandle,
            bool isUpdateAllOptionVisible)
            : base(applicationCode, currentCultureName)
        {
            _products = products;
            _loggedInProducts = loggedInProducts;
            _productsAreFromTrial = productsAreFromTrial;
            _parentHandle = parentHandle;

            _licenseManager = licenseManager;
            _licenseUpdater = licenseUpdater;
            _keyTransferManager = keyTransferManager;

            ActivationLink = Ux.Properties.Settings.Default.WebPortalActivationLink;
            UpdateLink = Ux.Properties.Settings.Default.WebPortalUpdateLink;

            IsOptionsPanelExpanded = isOptionsPanelExpanded;
            TrialLength = trialLength;
            TrialFeatureInfo = trialInfo;

            ApplicationName = applicationName;
            ApplicationVersion = applicationVersion;
            TrialFeature = trialFeature;
            UpdateTrialInformation(TrialFeatureInfo);

            IsReleaseButtonVisible = isReleaseButtonVisible;
            IsSettingsButtonVisible = isSettingsButtonVisible;
            IsTrialOptionForcedVisible = isStartTrialOptionVisible;
            IsUpdateAllOptionVisible = isUpdateAllOptionVisible;

            // Created once and kept as the same instance; RefreshProductList clears and refills it
            // instead of replacing it, so the view's binding to this collection stays attached.
            ProductItems = new ObservableCollection<ProductItem>();
            
            #region Command initialization
            RefreshCommand = new RelayCommand(Refresh, CanRefresh);
            SettingsCommand = new RelayCommand(OpenSettings, CanOpenSettings);
            TransferKeyCommand = new RelayCommand(TransferKey, CanTransferKey);
            ReleaseCommand = new RelayCommand(ReleaseLicenses, CanReleaseLicenses);
            ProductDetailsCommand = new RelayCommand(ShowProductDetails, CanShowProductDetails);
            ExitCommand = new RelayCommand(Exit, CanExit);
            
            UpdateLicenseCommandToolTip = Ux.Properties.Resources.Update_UpdateLicensesCommandToolTip;
            UpdateAllLicensesCommandToolTip = Ux.Properties.Resources.Update_UpdateAllLicensesCommandToolTip;
            StartTrialCommand = new RelayCommand(StartTrial, CanStartTrial);
            RequestTrialExtensionCommand = new RelayCommand(RequestTrialExtension, CanRequestTrialExtension);
            UpdateLicenseCommand = new RelayCommand(UpdateLicense, CanUpdateLicense);
            UpdateAllLicensesCommand = new RelayCommand(UpdateAllLicenses, null);
            AddLicenseCommand = new RelayCommand(AddLicense, CanAddLicense);
            CollectActivationInformationCommand = new RelayCommand(CollectActivationInformation, CanCollectActivationInformation);
            CollectUpdateInformationCommand = new RelayCommand(CollectUpdateInformation, CanCollectUpdateInformation);
            UpdateFromFileCommand = new RelayCommand(UpdateFromFile, CanUpdateFromFile); 
            #endregion

            #region Populate list of available products

            // Fills the list right away so the window opens with the current products.
            RefreshProductList();
            #endregion

            _handle = LoginAndCheckIfValid;
        }        

        /// <summary>
        /// Matches the delegate signature stored in _handle and returns true on every call.
        /// </summary>
        public bool LoginAndCheckIfValid()
        {           
            return true;
        }

        /// <summary>
        /// UseShellExecute hands the address to the shell so its default handler opens it; when the
        /// URL is null or empty nothing happens.
        /// </summary>
        private void StartTrial(object obj)
        {
            if(!string.IsNullOrEmpty(_trialUrl))
            {
                Process.Start(new ProcessStartInfo(_trialUrl) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// Opens the extension address the same way as StartTrial; when it is null or empty the
        /// command does nothing.
        /// </summary>
        private void RequestTrialExtension(object obj)
        {
            if (!string.IsNullOrEmpty(_trialExtensionUrl))
            {
                Process.Start(new ProcessStartInfo(_trialExtensionUrl) { UseShellExecute = true });
            }
        }

        private bool CanStartTrial(object arg)
        {
            return _canStartTrial;
        }

        private bool CanRequestTrialExtension(object arg)
        {
            return IsTrialExtensionOptionVisible;
        }

        #region Properties bindings

        public int TrialFeature { get; set; }

        public string UpdateLicenseCommandToolTip { get; private set; }
        public string UpdateAllLicensesCommandToolTip { get; private set; }

        public string ApplicationName { get; }

        public string ApplicationVersion { get; }

        public ObservableCollection<ProductItem> ProductItems { get; set; }

        public List<ProductItem> SelectedProductItems { get; set; }

        public RelayCommand ProductDetailsCommand { get; set; }

        public RelayCommand RefreshCommand { get; set; }

        public RelayCommand SettingsCommand { get; set; }

        public RelayCommand TransferKeyCommand { get; set; }

        public RelayCommand ReleaseCommand { get; set; }

        public RelayCommand ExitCommand { get; set; }

        public RelayCommand StartTrialCommand { get; set; }

        public RelayCommand RequestTrialExtensionCommand { get; set; }

        public RelayCommand UpdateLicenseCommand { get; set; }

        public RelayCommand UpdateAllLicensesCommand { get; set; }

        public RelayCommand AddLicenseCommand { get; set; }

        public RelayCommand CollectActivationInformationCommand { get; set; }

        public RelayCommand CollectUpdateInformationCommand { get; set; }

        public RelayCommand UpdateFromFileCommand { get; set; }

        public TemporaryFeatureInfo TrialFeatureInfo { get; set; }

        public bool IsReleaseButtonVisible { get; set; }

        public bool IsSettingsButtonVisible { get; set; }

        public bool IsTrialOptionForcedVisible { get; set; }

        /// <summary>
        /// Both conditions must hold: the caller must ask for the option through
        /// isStartTrialOptionVisible, and IsTrialAvailable must also report true.
        /// </summary>
        public bool IsTrialOptionVisible => IsTrialOptionForcedVisible && IsTrialAvailable;

        public bool IsTrialExtensionOptionVisible => IsTrialOptionForcedVisible && IsTrialExtensionAvailable;

        public bool IsUpdateAllOptionVisible { get; set; }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged;
        /// ShowProductDetails sets it to true to open the panel.
        /// </summary>
        public bool IsOptionsPanelExpanded
        {
            get { return _isOptionsPanelExpanded; }
            set 
            {
                _isOptionsPanelExpanded = value;
                OnPropertyChanged("IsOptionsPanelExpanded");
            }
        }

        /// <summary>
        /// The description of the product last chosen in the list, shown in the view's expander.
        /// </summary>
        public string ProductDetails
        {
            get { return _productDetails; }
            private set
            {
                _productDetails = value;
                OnPropertyChanged("ProductDetails");
            }
        }
        /// <summary>
        /// A trial length of zero or less means the product offers no trial.
        /// </summary>
        public bool SupportsTrial
        {
            get { return TrialLength > 0; }
        }

        /// <summary>
        /// The resource is a format string that takes ApplicationName as its first argument.
        /// </summary>
        public string LicensesForText
        {
            get
            {
                return string.Format(Ux.Properties.Resources.LicenseManager_LicensesFor, ApplicationName);
            }
        }

        public string ActivationLink { get; }
        public string UpdateLink { get; }

        #endregion

        #region Command handlers

        private bool CanRefresh(object arg)
        {
            return true;
        }

        private void Refresh(object obj)
        {
            ClearAndRefreshProductList();
        }

        private void OpenSettings(object obj)
        {
            ShowProductConfiguration();
        }

        private bool CanOpenSettings(object arg)
        {
            return true;
        }

        private void TransferKey(object obj)
        {
            _keyTransferManager.ShowKeyTransferManager(_parentHandle);
        }

        private bool CanTransferKey(object arg)
        {
            return true;
        }

        /// <summary>
        /// Logs out every product, then rebuilds the list so the rows show the logged-in state that
        /// follows.
        /// </summary>
        private void ReleaseLicenses(object obj)
        {
            _licenseManager.LogoutAll();
            RefreshProductList();
        }

        private bool CanReleaseLicenses(object arg)
        {
            return true;
        }

        /// <summary>
        /// Opens the order dialog modally with products in the saved order; only an OK result
        /// reorders and saves them, and the dialog model is disposed in both cases.
        /// </summary>
        private void ShowProductConfiguration()
        {
            List<LicenseProduct> products = OrderProductsByUserOptions(_products).ToList();

            var viewModel = new ProductOrderViewModel(products);

            var view = new ProductOrderView();
            view.DataContext = viewModel;

            view.ShowDialog();
            if (viewModel.DialogResult == OkCancelDialogResult.Ok)
            {
                ObservableCollection<string> productsOrderedUiIds = viewModel.ProductItems;

                // The dialog returns names, so each product is sorted by the position of its Name.
                // For example, A,B,C with a dialog list of [C,A,B] gives C=0, A=1, B=2, so the
                // order becomes C,A,B. A name missing from the dialog list gets -1 and sorts
                // first.
                products = products.OrderBy(x => productsOrderedUiIds.IndexOf(x.Name)).ToList();

                //only save product Id for uniqueness
                SaveConfigurationToFile(products);
            }

            viewModel.Dispose();
        }

        private IEnumerable<LicenseProduct> OrderProductsByUserOptions(IEnumerable<LicenseProduct> products)
        {
            var orderedProducts = products.ToList();

            var userAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Builds the same path as GetConfigurationFullPath, so reading and writing use one
            // file per application name and version.
            var relativePath = string.Format("{0}\\{1}\\LicSettings\\ProductOrder.txt", ApplicationName, ApplicationVersion);
            var filePath = Path.Combine(userAppDataFolder, relativePath);

            if (File.Exists(filePath))
            {
                string[] savedOrder = File.ReadAllLines(filePath);
                
                List<string> validIds = savedOrder
                    .Select(x => x.Trim())
                    .Where(x => !String.IsNullOrEmpty(x) && products.Any(p => p.Id.ToString() == x)).ToList();
                //new products are added to the end
                validIds.AddRange(products.Select(x => x.Id.ToString()));
                validIds = validIds.Distinct().ToList();

                orderedProducts = products.OrderBy(x => validIds.IndexOf(x.Id.ToString())).ToList();
            }
            return orderedProducts;
        }

        /// <summary>
        /// Creates the folder if needed, then overwrites the file; any exception from either step
        /// is caught and discarded, so the order is simply not stored and the user sees no error.
        /// </summary>
        private void SaveConfigurationToFile(IEnumerable<LicenseProduct> orderedProducts)
        {
            var userAppDataFilePath = GetConfigurationFullPath();
            var fileContent = GetContentFromProducts(orderedProducts);

            var folderPath = Path.GetDirectoryName(userAppDataFilePath);
            try
            {
                Directory.CreateDirectory(folderPath);
                File.WriteAllText(userAppDataFilePath, fileContent);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes one Id per line, the format that OrderProductsByUserOptions reads back line by
        /// line.
        /// </summary>
        private string GetContentFromProducts(IEnumerable<LicenseProduct> orderedProducts)
        {
            StringBuilder builder = new StringBuilder();
            foreach(LicenseProduct product in orderedProducts)
            {
                builder.AppendLine(product.Id.ToString());
            }
            return builder.ToString();
        }

        private string GetConfigurationFullPath()
        {
            var userAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var relativePath = string.Format("{0}\\{1}\\LicSettings\\ProductOrder.txt", ApplicationName, ApplicationVersion);
            return Path.Combine(userAppDataFolder, relativePath);
        }

        private void ClearAndRefreshProductList()
        {
            RefreshProductList();   
        }

        /// <summary>
        /// Builds a new provider on each call with the current TrialFeature. It then asks the
        /// license manager for the local features and the currently logged-in products. The bound
        /// collection is cleared and refilled item by item so the view picks up every change.
        /// </summary>
        private void RefreshProductList()
        {
            var listProvider = new ProductListProvider(TrialFeature, new ProductVersionParser());

            var productList = _products.ToList();

            string localFeatures = _licenseManager.FindFeatures(productList);
            List<ProductItem> productItems = listProvider.GetProductList(productList,
                _productsAreFromTrial, _loggedInProducts, localFeatures, _licenseManager.GetLoggedInProducts());
            ProductItems.Clear();
            foreach (var item in productItems)
            {
                ProductItems.Add(item);
            }
        }

        private bool CanShowProductDetails(object arg)
        {
            return true;
        }

        /// <summary>
        /// The command parameter is expected to be the clicked ProductItem; any other value counts
        /// as no selection.
        /// </summary>
        private void ShowProductDetails(object obj)
        {
            var item = obj as ProductItem;
            // No selection clears the details; a product opens the expander on its description.
            ProductDetails = item?.ToolTip;
            if(item != null)
            {
                IsOptionsPanelExpanded = true;
            }
        }

        /// <summary>
        /// With a selection, exactly one selected item must have a Scope other than remote. Without
        /// one, all non-remote rows must share one HostKey; for example, local rows K1 and K1 plus
        /// a remote row K2 reduce to {K1}, so the command is enabled.
        /// </summary>
        private bool CanCollectUpdateInformation(object arg)
        {
            return (SelectedProductItems != null ? SelectedProductItems.Where(p => !p.Scope.Equals("remote")).Count() == 1 : ProductItems.Where(p => !p.Scope.Equals("remote")).Select(x => x.HostKey).Distinct().Count() == 1);
        }

        /// <summary>
        /// Resolves the host key with the same rules as CanCollectUpdateInformation, then asks
        /// where to save the request and writes it there.
        /// </summary>
        private void CollectUpdateInformation(object obj)
        {
            string hostKey = string.Empty;

            if (SelectedProductItems == null)
            {
                if (ProductItems.Where(p => !p.Scope.Equals("remote")).Select(x => x.HostKey).Distinct().Count() == 1)
                {
                    hostKey = ProductItems.Where(p => !p.Scope.Equals("remote")).Select(x => x.HostKey).Distinct().First();
                }
            }
            else if (SelectedProductItems.Where(p => !p.Scope.Equals("remote")).Count() == 1)
            {
                hostKey = SelectedProductItems.Where(p => !p.Scope.Equals("remote")).Select(x => x.HostKey).Distinct().First();
            }
            else
            {
                // More than one or no non-remote item is selected, so there is no single key to
                // collect for.
                return;
            }

            string filenameToSave = SelectFilenameToSave();
            if (!string.IsNullOrEmpty(filenameToSave))
            {
                // The cast requires the injected updater to derive from LicenseUpdaterBase; any
                // other implementation makes it throw InvalidCastException.
                string contentToSave = ((LicenseUpdaterBase)_licenseUpdater).GetC2VByKeyId(hostKey);
                File.WriteAllText(filenameToSave, contentToSave);
            }
        }

        private bool CanCollectActivationInformation(object arg)
        {
            return true;
        }

        /// <summary>
        /// Writes the machine fingerprint from the updater as a .c2v file, whatever is selected; it
        /// needs the same LicenseUpdaterBase cast as the update request.
        /// </summary>
        private void CollectActivationInformation(object obj)
        {
            string filenameToSave = SelectFilenameToSave();
            if (!string.IsNullOrEmpty(filenameToSave))
            {
                string contentToSave = ((LicenseUpdaterBase)_licenseUpdater).GetFingerprint();
                File.WriteAllText(filenameToSave, contentToSave);
            }
        }

        /// <summary>
        /// The dialog's return value is ignored; FileName stays empty when the user cancels, and
        /// callers treat an empty name as a cancel.
        /// </summary>
        private string SelectFilenameToSave()
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "Customer to Vendor (*.c2v)|*.c2v";
            saveFileDialog.Title = Ux.Properties.Resources.General_SaveInformationFile;
            saveFileDialog.ShowDialog();
            return saveFileDialog.FileName;
        }

        /// <summary>
        /// Refreshes the list only when the updater reports that the .v2c file was applied.
        /// </summary>
        private void UpdateFromFile(object obj)
        {
            string filenameToRead = SelectFilenameToOpen();
            if (!string.IsNullOrEmpty(filenameToRead))
            {
                if(_licenseUpdater.UpdateFromFile(filenameToRead, _parentHandle))
                {
                    ClearAndRefreshProductList();
                }
            }
        }

        /// <summary>
        /// Same pattern as SelectFilenameToSave: a cancelled dialog leaves FileName empty.
        /// </summary>
        private string SelectFilenameToOpen()
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Vendor to Customer (*.v2c)|*.v2c|All files (*.*)|*.*";
            openFileDialog.Title = Ux.Properties.Resources.General_OpenUpdateFile;
            openFileDialog.ShowDialog();
            return openFileDialog.FileName;
        }

        private bool CanUpdateFromFile(object arg)
        {
            return true;
        }

        private bool CanAddLicense(object arg)
        {
            return true;
        }

        /// <summary>
        /// Shows the activation dialog modally. The WindowInteropHelper sets the native owner
        /// before ShowDialog so the dialog stays above the host window. Only an Activate result
        /// passes the entered key to the updater, and the list is refreshed only if activation
        /// succeeds.
        /// </summary>
        private void AddLicense(object obj)
        {
            var view = new ActivationView();
            var viewModel = new ActivationViewModel(view, _licenseManager, ApplicationName, 0, string.Empty, null, false);
            viewModel.SupportsUpdates = false;
            viewModel.IsExpirationNoteVisible = false;

            view.DataContext = viewModel;
            var interopHelper = new System.Windows.Interop.WindowInteropHelper(view);
            interopHelper.Owner = _parentHandle;
            view.ShowDialog();

            switch (viewModel.DialogResult)
            {
                case ActivationResult.Exit:
                    break;
                case ActivationResult.Activate:
                    var activateResult = _licenseUpdater.ActivateProductKey(viewModel.ProductKey, _parentHandle);
                    if (activateResult)
                    {
                        ClearAndRefreshProductList();
                    }
                    break;
            }
        }

        /// <summary>
        /// When every row shares one HostKey, that key is used even if a selection exists.
        /// Otherwise the distinct keys of the selected rows are used. The list is refreshed after
        /// the call whatever the outcome.
        /// </summary>
        private void UpdateLicense(object obj)
        {
            List<string> hostKeys = new List<string>();
            if (ProductItems.Select(x => x.HostKey).Distinct().Count() == 1)
            {
                hostKeys.Add(ProductItems.Select(x => x.HostKey).Distinct().First());
            }
            else
            {
                // Reached only when rows carry several keys; CanUpdateLicense then needs a
                // selection, because with a null selection it requires a single key.
                hostKeys = SelectedProductItems.Select(x => x.HostKey).Distinct().ToList();
            }

            _licenseUpdater.UpdateLicenses(_parentHandle, hostKeys);
            ClearAndRefreshProductList();
        }

        private void UpdateAllLicenses(object obj)
        {
            _licenseUpdater.UpdateAllLicenses(_parentHandle);
            ClearAndRefreshProductList();
        }

        /// <summary>
        /// With a selection, at least one row must be selected; without one, all rows must share
        /// one HostKey, which sends UpdateLicense into its single-key branch.
        /// </summary>
        private bool CanUpdateLicense(object arg)
        {
            return SelectedProductItems != null ? SelectedProductItems.Any() : ProductItems.Select(x => x.HostKey).Distinct().Count() == 1;
        }

        private bool CanExit(object arg)
        {
            return true;
        }

        private void Exit(object obj)
        {            
            CloseWindow(obj);
        }

        /// <summary>
        /// The command parameter must be the Window to close; any other value is ignored.
        /// </summary>
        private void CloseWindow(object obj)
        {
            var window = obj as Window;
            if (window != null)
            {
                window.Close();
            }
        }
        #endregion

        #region IDisposable members

        /// <summary>
        /// Standard dispose pattern; the finalizer is suppressed after the first explicit call.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
            }

            _disposed = true;
        }
        #endregion

        #region INotifyPropertyChanged implementation

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call means raising the event with no subscribers is a no-op.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
