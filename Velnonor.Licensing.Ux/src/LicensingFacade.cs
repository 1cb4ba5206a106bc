using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Extensions;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Diagnostics;
using Velnonor.Licensing.Ux.ApiModel;
using Velnonor.Licensing.Ux.Helpers;
using Velnonor.Licensing.Ux.Infrastructure;
using Velnonor.Licensing.Ux.Model;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.ViewModels;
using Velnonor.Licensing.Ux.Views;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.ApiModels;
using ApplicationArguments = Velnonor.Licensing.Ux.Model.ApplicationArguments;
using ServerArguments = Velnonor.Licensing.Ux.Model.ServerArguments;

namespace Velnonor.Licensing.Ux
{
    /// <summary>
    /// State kept across calls includes the known products, the features required in AllProduct
    /// mode, the results of logged-in products and per-product flags for the trial message; every
    /// public method after Initialize relies on the fields it sets.
    /// </summary>
    public class LicensingFacade : IDisposable
    {
        /// <summary>
        /// Callback type with no arguments and a bool result; ShowActivation hands it unchanged to
        /// WizardViewModel.
        /// </summary>
        public delegate bool RevalidationDelegate();

        #region Instance

        private static LicensingFacade _instance;
        /// <summary>
        /// The constructor is private, so this property is the only way to get a facade; it is
        /// built on first access, and after ResetInstance clears the field the next access builds a
        /// new one.
        /// </summary>
        public static LicensingFacade Instance => _instance ?? (_instance = new LicensingFacade());

        #endregion

        /// <summary>
        /// Key written by SetDontShowTrialInfoAgain; on reading, both the keys in the file and this
        /// name are lowercased, so the match ignores case.
        /// </summary>
        private const string DontShowTrialInfoAgainEntryName = "DontShowTrialInfoAgain";

        private bool _isInitialized;
        private List<LicenseProduct> _products;
        private List<LicenseProduct> _autoProducts;
        private string _serverAddress;
        private string _applicationName;
        private string _applicationCode;
        private string _applicationVersion;
        private ILicenseManager _licenseManager;
        private LicenseFeature _trialFeature;
        private int _trialLength;
        private string _vendorCode;
        private FeatureOccupationStrategy _featureOccupationStrategy;
        private ILicenseUpdater _licenseUpdater;
        private IKeyTransferManager _keyTransferManager;
        private List<LicenseFeature> _requiredFeatures;
        private LicenseOptions _licenseOptions;
        /// <summary>
        /// In-memory, keyed by product name: once a product's trial message has been shown it is
        /// not shown again for the life of this facade, whatever the file setting says.
        /// </summary>
        private Dictionary<string, bool> _trialInfoShownPerProduct;
        private IntPtr _parentHandle;
        /// <summary>
        /// Set only by SetParentHandle and passed with the handle to every RunWpfWindow call, so
        /// the helper can tell a handle that was supplied from the default IntPtr.Zero.
        /// </summary>
        private bool _parentHandleValid;
        private bool _disposed;
        private string _iconFilename;

        /// <summary>
        /// Empty until SetCurrentCultureName is called; ShowManager then falls back to the thread
        /// culture's two-letter ISO name.
        /// </summary>
        private string _currentCultureName = string.Empty;
        /// <summary>
        /// Loaded lazily by GetAppIcon and reused by every later dialog.
        /// </summary>
        private BitmapSource _iconBitmapImage = null;

        private LicensingFacade()
        {
        }

        /// <summary>
        /// Must run before any login, logout, trial or dialog method, because the collections and
        /// manager objects exist only after this. The order matters: fields are copied first, the
        /// manager objects are built from them, and the trial is applied only once the manager
        /// exists.
        /// </summary>
        public void Initialize(ApplicationArguments applicationArguments, ServerArguments serverArguments,
            LicenseOptions licenseOptions)
        {
            // A second call returns at once, so the arguments it carries are ignored until
            // ResetInstance clears this flag.
            if (_isInitialized)
            {
                return;
            }

            // These collections are created only here; calling the login or logout methods before
            // Initialize reaches null fields.
            _trialInfoShownPerProduct = new Dictionary<string, bool>();
            _requiredFeatures = new List<LicenseFeature>();
            LoggedInProducts = new List<LoginLicenseResult>();
            _products = new List<LicenseProduct>();

            _applicationName = applicationArguments.ApplicationName;
            _applicationVersion = applicationArguments.ApplicationVersion;
            _applicationCode = applicationArguments.ApplicationCode;
            _trialFeature = applicationArguments.TrialRange;
            _trialLength = applicationArguments.TrialLength;

            _vendorCode = serverArguments.VendorCode;
            // Trims the address and makes sure it ends with a slash; for example " host/api "
            // becomes "host/api/". A null address throws in Trim.
            _serverAddress = GetValidServerAddress(serverArguments.ServerAddress);

            _featureOccupationStrategy = licenseOptions.FeatureOccupationStrategy;

            _licenseOptions = licenseOptions;

            var args = new SentinelManagerInitializationArgs(_vendorCode, _trialFeature,
                licenseOptions.FeatureOccupationStrategy);

            _licenseManager = new SentinelLicenseManager(args);
            // Receives the _products list object itself, the same one that later UpdateProductList
            // and LoginProduct calls append to.
            _licenseUpdater = new LicenseUpdater(_licenseManager, _applicationName, _trialFeature, _products,
                _serverAddress);
            _keyTransferManager = new KeyTransferManager(_licenseManager);
            // Set before InitializeCulture and ApplyTrial, so an unknown culture name that throws
            // there leaves the facade marked initialized without the AssemblyResolve handler
            // attached.
            _isInitialized = true;
            InitializeCulture(applicationArguments.Culture);
            // ApplyTrial turns any exception into an error dialog, and its bool result is dropped
            // here.
            ApplyTrial();

            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        /// <summary>
        /// Uses whatever defaults the ServerArguments and LicenseOptions constructors give;
        /// GetValidServerAddress still calls Trim on that server address.
        /// </summary>
        public void Initialize(ApplicationArguments applicationArguments)
        {
            Initialize(applicationArguments, new ServerArguments(), new LicenseOptions());
        }

        /// <summary>
        /// Changes only the culture of the resource strings and the name handed to dialogs, not the
        /// thread culture that InitializeCulture sets. The name is stored before CultureInfo is
        /// built, so an unknown name that throws still leaves it stored.
        /// </summary>
        public void SetCurrentCultureName(string cultureName)
        {
            _currentCultureName = cultureName;
            Resources.Culture = new CultureInfo(cultureName);
        }

        /// <summary>
        /// Only stores the name; GetAppIcon resolves it against this assembly's folder. Once a
        /// bitmap is cached, a later call here does not replace it.
        /// </summary>
        public void SetAppIcon(string filename)
        {
            _iconFilename = filename;
        }

        /// <summary>
        /// Marks the handle as supplied even when it is IntPtr.Zero.
        /// </summary>
        public void SetParentHandle(IntPtr handle)
        {
            _parentHandleValid = true;
            _parentHandle = handle;
        }

        /// <summary>
        /// Checks the whole list before adding anything, so invalid input leaves _products
        /// unchanged. Ids already present keep their existing entry, and the new product with that
        /// id is skipped.
        /// </summary>
        public void UpdateProductList(List<LicenseProduct> products)
        {
            if (!ProductIdsAreUniqueAndNotEmpty(products))
            {
                throw new ArgumentException("Product ids can not be empty and must be unique.");
            }

            foreach (var product in products)
            {
                UpdateProductList(_products, product);
            }
        }

        public bool UpdateFromString(string updateContent)
        {
            return _licenseUpdater.UpdateFromString(updateContent);
        }

        /// <summary>
        /// LoginProduct appends each successful product login here; LogoutProduct removes an entry
        /// once the manager logout succeeds, and LoginFirstProduct removes one that fails
        /// revalidation.
        /// </summary>
        public List<LoginLicenseResult> LoggedInProducts { get; private set; }

        /// <summary>
        /// No try block here, unlike the LicenseFeature overload, so exceptions reach the caller.
        /// Only Success or NotFound come back, and any failure status collapses to NotFound.
        /// </summary>
        public FeatureLoginResult LoginFeature(int feature)
        {
            TraceUtil.TraceIt($"[LicenseFacade] Login Feature [{feature}]");

            LoginResult loginResult = InternalLoginFeature(new LicenseFeature(feature));

            FeatureLoginResult result;
            // In AllProduct mode each successful feature is remembered in _requiredFeatures, and later
            // logins request all of them together through GetRequestedFeatures.
            if (_featureOccupationStrategy == FeatureOccupationStrategy.AllProduct)
            {
                if (loginResult.Success)
                {
                    // Compares by Id, so each feature id is recorded once however many times it is
                    // logged in.
                    if (_requiredFeatures.All(x => x.Id != feature))
                    {
                        _requiredFeatures.Add(new LicenseFeature(feature));
                    }

                    result = FeatureLoginResult.Success;
                }
                else
                {
                    result = FeatureLoginResult.NotFound;
                }
            }
            else
            {
                result = loginResult.Success ? FeatureLoginResult.Success : FeatureLoginResult.NotFound;
            }

            TraceUtil.TraceIt($"[LicenseFacade] Login Feature [{feature}] - Result [{result}]");
            return result;
        }

        /// <summary>
        /// Does not remove the id from _requiredFeatures, so in AllProduct mode later feature
        /// logins still request it together with the others.
        /// </summary>
        public bool LogoutFeature(int feature)
        {
            bool result = _licenseManager.LogoutFeature(feature);
            return result;
        }

        /// <summary>
        /// Returns the raw LoginResult so callers can inspect the status; after an exception, the
        /// error dialog is shown and null is returned, so callers must handle null.
        /// </summary>
        public LoginResult GetLoginFeatureResult(LicenseFeature licenseFeature, bool silentMode)
        {
            TraceUtil.TraceIt($"[LicenseFacade] Login Feature (LicenseFeature) [{licenseFeature.Id}]");
            LoginResult result;

            try
            {
                // Unlike LoginFeature(int), this does not add the feature to _requiredFeatures in
                // AllProduct mode.
                result = _featureOccupationStrategy == FeatureOccupationStrategy.AllProduct
                    ? GetLoginFeatureAllProductResult(licenseFeature, silentMode)
                    : GetLoginFeatureSimpleResult(licenseFeature);
            }
            catch (Exception e)
            {
                ShowMessageException(e);
                return null;
            }

            return result;
        }

        /// <summary>
        /// In AllProduct mode this path logs in only the one feature, through
        /// LoginFeatureAllProduct, and does not record it in _requiredFeatures. After an exception
        /// the error dialog is shown and None is returned.
        /// </summary>
        public FeatureLoginResult LoginFeature(LicenseFeature licenseFeature)
        {
            FeatureLoginResult result = FeatureLoginResult.None;
            TraceUtil.TraceIt($"[LicenseFacade] Login Feature (LicenseFeature) [{licenseFeature.Id}]");

            try
            {
                result = _featureOccupationStrategy == FeatureOccupationStrategy.AllProduct
                    ? LoginFeatureAllProduct(licenseFeature)
                    : LoginFeatureSimple(licenseFeature);
            }
            catch (Exception ex)
            {
                ShowMessageException(ex);
            }

            return result;
        }

        public WarrantyPlanResult GetWarrantyPlanStatus()
        {
            return _licenseUpdater.GetWarrantyPlanStatus();
        }

        /// <summary>
        /// Starts a new thread at the given priority that calls TryLicenseUpdateAsync, and returns
        /// at once without the update's result.
        /// </summary>
        public void TryLicenseUpdateWithSpecificPriority(
            IProgress<ProgressState> progressState = null,
            CancellationTokenSource cts = null,
            ThreadPriority priority = ThreadPriority.BelowNormal)
        {
            var myThread = new Thread(async () =>
            {
                await TryLicenseUpdateAsync(progressState, cts);
            });

            myThread.Priority = priority;
            myThread.Start();
        }

        public async Task<bool> TryLicenseUpdateAsync(
            IProgress<ProgressState> progressState = null,
            CancellationTokenSource cts = null)
        {
            return await _licenseUpdater.TryLicenseUpdateAsync(progressState, cts);
        }

        /// <summary>
        /// Passes _parentHandle even when SetParentHandle was never called, in which case it is
        /// IntPtr.Zero.
        /// </summary>
        public bool TryUpdateLicensesWithPrompt()
        {
            return _licenseUpdater.UpdateAllLicenses(_parentHandle);
        }

        /// <summary>
        /// Fetches the trial details from the manager on every call, using the trial feature id and
        /// trial length stored by Initialize.
        /// </summary>
        public DateTime GetTrialExpirationDate()
        {
            TemporaryFeatureInfo trialDetails = _licenseManager.GetTrialDetails(_trialFeature.Id, _trialLength);
            return trialDetails.FinishDate;
        }

        /// <summary>
        /// A product that is already logged in and still valid is returned before anything else.
        /// Otherwise the products are tried in the user's preferred order until one login succeeds.
        /// For example, with ids 5 and 7 where 7 is already logged in and its features still
        /// validate, only 7's stored result comes back, even if 5 comes first in the preferred
        /// order.
        /// </summary>
        public List<LoginLicenseResult> LoginFirstProduct(IEnumerable<LicenseProduct> products)
        {
            var result = new List<LoginLicenseResult>();

            try
            {
                // The check sits inside the try block, so invalid ids end in an error dialog and
                // an empty list rather than a thrown exception.
                if (!ProductIdsAreUniqueAndNotEmpty(products))
                {
                    throw new ArgumentException("Product ids can not be empty and must be unique.");
                }

                // Searches LoggedInProducts in its own order, so when several of the given
                // products are logged in, the one that logged in earliest is picked.
                LoginLicenseResult previouslyLoggedProduct =
                    LoggedInProducts.FirstOrDefault(x => products.Any(y => y.Id == x.LoggedInProductId));
                if (previouslyLoggedProduct != null)
                {
                    // Revalidates the feature ids stored at login; if any is no longer valid, the
                    // stale entry is dropped and a fresh login follows.
                    if (ValidateAllFeatures(previouslyLoggedProduct.LoggedInFeatures.Keys))
                    {
                        return new List<LoginLicenseResult> {previouslyLoggedProduct};
                    }
                    else
                    {
                        LoggedInProducts.Remove(previouslyLoggedProduct);
                    }
                }

                // The preferred order from ProductOrder.txt applies only to fresh logins, not to
                // the reuse check above.
                products = OrderProductsByUserOptions(products);
                foreach (LicenseProduct product in products)
                {
                    LoginLicenseResult loginResult = LoginProduct(product);
                    if (loginResult.Success)
                    {
                        result.Add(loginResult);
                        break;
                    }

                    // A failure whose status priority is 2 or more shows an error dialog naming
                    // the status, and the loop still goes on to the next product.
                    if (LicenseStatusPriority.GetLicenseStatusPriority(loginResult.LicenseStatus) >= 2)
                    {
                        ShowMessage(Resources.LicensingFacade_ProblemCommunicatingWithServer + Environment.NewLine +
                                    loginResult.LicenseStatus.GetDescription(), DialogMode.Ok,
                                    Visibility.Collapsed, MessageType.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessageException(ex);
            }

            return result;
        }

        /// <summary>
        /// The result list is filled as logins succeed, so when an exception interrupts the loop
        /// the successes made before it are still returned after the error dialog.
        /// </summary>
        public List<LoginLicenseResult> LoginAllProducts(IEnumerable<LicenseProduct> products)
        {
            var result = new List<LoginLicenseResult>();

            try
            {
                LoginProducts(products, result);
            }
            catch (Exception ex)
            {
                ShowMessageException(ex);
            }

            return result;
        }

        /// <summary>
        /// Because of the short-circuit &amp;&amp;, no further products are logged out after the
        /// first failure. For example, with A, B and C where B fails, C is not attempted and false
        /// is returned.
        /// </summary>
        public bool LogoutAllProducts(IEnumerable<LicenseProduct> products)
        {
            var result = true;
            foreach (LicenseProduct product in products)
            {
                result = result && LogoutProduct(product);
            }

            return result;
        }

        /// <summary>
        /// Returns false without calling the manager when the product has no entry in
        /// LoggedInProducts. The entry is removed only when the manager reports a successful
        /// logout.
        /// </summary>
        public bool LogoutProduct(LicenseProduct product)
        {
            LoginLicenseResult loggedInProduct =
                LoggedInProducts.FirstOrDefault(x => x.LoggedInProductId == product.Id);
            if (loggedInProduct == null)
            {
                return false;
            }

            bool result = _licenseManager.Logout(product);
            if (result)
            {
                LoggedInProducts.Remove(loggedInProduct);
            }

            return result;
        }

        /// <summary>
        /// The trial details are read before the window opens. The view model is created inside the
        /// window factory, and HasValidLicense is read from it after RunWpfWindow returns.
        /// </summary>
        public bool ShowActivation(ActivationOptions activationOptions, RevalidationDelegate handle)
        {
            TemporaryFeatureInfo temporaryInfo = _licenseManager.GetTrialDetails(_trialFeature.Id, _trialLength);

            var wpfThreadHelper = new WpfThreadHelper();

            WizardViewModel viewModel = null;
           
            wpfThreadHelper.RunWpfWindow(() =>
                {
                    var appIcon = GetAppIcon();
                    var view = new WizardView {Icon = appIcon};

                    viewModel = new WizardViewModel(_licenseManager, _licenseUpdater, _applicationName, _applicationCode,
                                                    temporaryInfo, handle, activationOptions,_currentCultureName)
                        {SupportsUpdates = activationOptions.SupportsUpdates};
                    view.DataContext = viewModel;
                    return view;
                }, _currentCultureName, _parentHandle, _parentHandleValid);

            return viewModel.HasValidLicense;
        }

        /// <summary>
        /// Feature ids come from _products only, so the host data covers only the products this
        /// facade already knows about.
        /// </summary>
        public string GetHostData(bool includePortLock)
        {
            List<int> features = GetFeaturesForC2V();
            return _licenseManager.GetHostData(features, includePortLock);
        }

        /// <summary>
        /// Shows the application-wide trial from Initialize, not a product trial. The returned int
        /// is the MessageResult the user chose.
        /// </summary>
        public int ShowTrialInformation(bool includeAskAgainOption)
        {
            TemporaryFeatureInfo info = _licenseManager.GetTrialDetails(_trialFeature.Id, _trialLength);

            int daysLeft = info.DaysLeft;
            DateTime expirationDate = info.FinishDate;

            var vm = new MessageViewModel(_applicationName)
            {
                Message = string.Format(Resources.Message_TrialInformation, expirationDate, daysLeft),
            };

            if (includeAskAgainOption)
            {
                vm.AskAgainVisibility = Visibility.Visible;
            }

            var wph = new WpfThreadHelper();

            wph.RunWpfWindow(() =>
                {
                    var appIcon = GetAppIcon();
                    return new MessageView {DataContext = vm, Icon = appIcon};
                }, _currentCultureName, _parentHandle, _parentHandleValid);

            MessageResult result = vm.DialogResult;
            return (int) result;
        }

        /// <summary>
        /// The trialLength argument goes to the view model, while the trial details shown come from
        /// the _trialLength field. Any exception is shown as an error dialog instead of being
        /// thrown.
        /// </summary>
        public void ShowManager(int trialLength, bool isOptionsPanelExpanded)
        {
            try
            {
                List<LicenseProduct> productList;
                TemporaryFeatureInfo trialDetails = _licenseManager.GetTrialDetails(_trialFeature.Id, _trialLength);
                // When no products are known yet, they are discovered from the trial info, which
                // also refreshes _autoProducts.
                productList = _products.Any() ? _products : GetProductsFromTrialInfo();

                // Selective auto-login appears only in AllProduct mode, where required features
                // accumulate across logins.
                bool showSelectiveAutoLoginFunctionality = _featureOccupationStrategy == FeatureOccupationStrategy.AllProduct;
                var viewModel = new LicenseManagerViewModel(_applicationName, _applicationCode, _applicationVersion, _trialFeature.Id,
                    GetHostData(true), productList, LoggedInProducts, _licenseManager, _licenseUpdater, _keyTransferManager,
                    trialLength, trialDetails, showSelectiveAutoLoginFunctionality, isOptionsPanelExpanded,
                    _licenseOptions.CanReleaseOccupiedLicenses, _licenseOptions.CanChangeLicenseSettings, _licenseOptions.CanStartTrial,
                    string.IsNullOrEmpty(_currentCultureName)
                        ? Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName
                        : _currentCultureName, _parentHandle, _licenseOptions.IsUpdateAllOptionVisible);

                var wpfThreadHelper = new WpfThreadHelper();

                wpfThreadHelper.RunWpfWindow(() =>
                    {
                        var appIcon = GetAppIcon();
                        return new LicenseManagerView {DataContext = viewModel, Icon = appIcon};
                    }, _currentCultureName, _parentHandle, _parentHandleValid);
                // The view model is disposed once RunWpfWindow has returned.
                viewModel.Dispose();
            }
            catch (Exception ex)
            {
                ShowMessageException(ex);
            }
        }

        /// <summary>
        /// Clears the static field and this object's init flag; this object is not disposed and
        /// keeps its other fields, and the next Instance access builds a new facade.
        /// </summary>
        internal void ResetInstance()
        {
            _instance = null;
            _isInitialized = false;
        }

        private FeatureLoginResult LoginFeatureAllProduct(LicenseFeature licenseFeature)
        {
            return LoginFeatureAllProduct(licenseFeature, false);
        }

        /// <summary>
        /// Logs in only the requested feature through the manager, not the accumulated list. When
        /// not silent, a valid trial license shows a per-product trial message, and a missing
        /// license shows a message listing the products that could supply the feature. The status
        /// is then mapped through ResultFromLicenseStatus.
        /// </summary>
        private FeatureLoginResult LoginFeatureAllProduct(LicenseFeature licenseFeature, bool silentMode)
        {
            LoginResult loginResult = _licenseManager.LoginFeature(licenseFeature);
            if (!silentMode)
            {
                if (loginResult.LicenseStatus == LicenseStatus.Valid)
                {
                    if (loginResult.FeatureInfo.LicenseType == LicenseType.Trial)
                    {
                        bool dontShowMessageAgain = GetDontShowTrialInfoAgain(loginResult.FeatureInfo.ProductName);
                        if (!dontShowMessageAgain)
                        {
                            // Days are rounded up: 1.25 days left gives 2, and an expiry half a
                            // day ago gives -0.5, which Math.Ceiling turns into 0.
                            TimeSpan daysLeft = loginResult.FeatureInfo.ExpirationDate - DateTime.Now;
                            var days = (int) Math.Ceiling(daysLeft.TotalDays);
                            int res = ShowProductTrialInformation(loginResult.FeatureInfo.ProductName, days,
                                                                  loginResult.FeatureInfo.ExpirationDate);
                            // Answer 2 writes the suppression to MessageOptions.txt, which holds
                            // no product name, so the message is then hidden for every product of
                            // this application version.
                            if (res == 2)
                            {
                                // Trial info don't' show again
                                SetDontShowTrialInfoAgain(true);
                            }
                            if (res == 3)
                            {
                                ShowManager(_trialLength, false);
                            }
                            // Marked whatever the answer, so this product's message is not shown
                            // again while this facade lives.
                            MarkTrialInfoAsShownForProduct(loginResult.FeatureInfo.ProductName);
                        }
                    }
                }

                if (loginResult.LicenseStatus == LicenseStatus.InvalidNoLicense)
                {
                    // The products found through the trial info are narrowed to those having a
                    // feature inside the requested range, and their names go into the message.
                    var discoveredProducts = GetProductsFromTrialInfo();
                    List<LicenseProduct> filteredProducts =
                        FilterProductListForFeature(discoveredProducts, licenseFeature);
                    string productText = GetProductText(filteredProducts);

                    // This string follows Resources.Culture, while the next two are looked up for
                    // _currentCultureName through CultureHelper.
                    string checkLicenseManagerMessage = Resources.General_CheckLicenseManager;
                    string noLicenseFoundMessage =
                        CultureHelper.GetStringForLanguage(nameof(Resources.General_NoLicenseFound), _currentCultureName);
                    string functionalityNotAvailableMessage =
                        CultureHelper.GetStringForLanguage(nameof(Resources.Login_FunctionalityNotAvailable),
                                                               _currentCultureName);
                    string message = string.Format(functionalityNotAvailableMessage, _applicationVersion, productText);

                    int result;
                    // An empty product text means no product covers the feature, so the message
                    // sends the user to the license manager instead of listing products.
                    if (string.IsNullOrEmpty(productText))
                    {
                        result = ShowMessage(noLicenseFoundMessage + "\n\r" + checkLicenseManagerMessage,
                            DialogMode.Ok,
                            Visibility.Visible);
                    }
                    else
                    {
                        result = ShowMessage(noLicenseFoundMessage + "\n\r" + message, DialogMode.Ok,
                            Visibility.Visible);
                    }

                    // If the user picks Manage Licenses, the license manager opens before the
                    // status is mapped.
                    if (result == (int) MessageResult.ManageLicenses)
                    {
                        ShowManager(_trialLength, false);
                    }
                }
            }

            // A status missing from the map throws here, after any dialogs have already been
            // shown.
            FeatureLoginResult result1 = ResultFromLicenseStatus(loginResult.LicenseStatus);

            return result1;
        }

        /// <summary>
        /// Runs the same dialog flow as LoginFeatureAllProduct but returns the raw LoginResult, so
        /// a change to one flow needs the same change in the other to keep both entry points
        /// consistent.
        /// </summary>
        private LoginResult GetLoginFeatureAllProductResult(LicenseFeature licenseFeature, bool silentMode)
        {
            LoginResult loginResult = _licenseManager.LoginFeature(licenseFeature);
            if (!silentMode)
            {
                if (loginResult.LicenseStatus == LicenseStatus.Valid)
                {
                    if (loginResult.FeatureInfo.LicenseType == LicenseType.Trial)
                    {
                        bool dontShowMessageAgain = GetDontShowTrialInfoAgain(loginResult.FeatureInfo.ProductName);
                        if (!dontShowMessageAgain)
                        {
                            TimeSpan daysLeft = loginResult.FeatureInfo.ExpirationDate - DateTime.Now;
                            var days = (int)Math.Ceiling(daysLeft.TotalDays);
                            int res = ShowProductTrialInformation(loginResult.FeatureInfo.ProductName, days,
                                                                  loginResult.FeatureInfo.ExpirationDate);
                            if (res == 2)
                            {
                                // Trial info don't' show again
                                SetDontShowTrialInfoAgain(true);
                            }
                            if (res == 3)
                            {
                                ShowManager(_trialLength, false);
                            }
                            MarkTrialInfoAsShownForProduct(loginResult.FeatureInfo.ProductName);
                        }
                    }
                }

                if (loginResult.LicenseStatus == LicenseStatus.InvalidNoLicense)
                {
                    var discoveredProducts = GetProductsFromTrialInfo();
                    List<LicenseProduct> filteredProducts =
                        FilterProductListForFeature(discoveredProducts, licenseFeature);
                    string productText = GetProductText(filteredProducts);

                    string checkLicenseManagerMessage = Resources.General_CheckLicenseManager;
                    string noLicenseFoundMessage =
                        CultureHelper.GetStringForLanguage(nameof(Resources.General_NoLicenseFound), _currentCultureName);
                    string functionalityNotAvailableMessage =
                        CultureHelper.GetStringForLanguage(nameof(Resources.Login_FunctionalityNotAvailable),
                                                               _currentCultureName);
                    string message = string.Format(functionalityNotAvailableMessage, _applicationVersion, productText);

                    int result;
                    if (string.IsNullOrEmpty(productText))
                    {
                        result = ShowMessage(noLicenseFoundMessage + "\n\r" + checkLicenseManagerMessage,
                            DialogMode.Ok,
                            Visibility.Visible);
                    }
                    else
                    {
                        result = ShowMessage(noLicenseFoundMessage + "\n\r" + message, DialogMode.Ok,
                            Visibility.Visible);
                    }

                    if (result == (int)MessageResult.ManageLicenses)
                    {
                        ShowManager(_trialLength, false);
                    }
                }
            }

            return loginResult;
        }

        /// <summary>
        /// Keeps the input order and returns an empty list when no product matches.
        /// </summary>
        private List<LicenseProduct> FilterProductListForFeature(List<LicenseProduct> productList,
            LicenseFeature licenseFeature)
        {
            var result = new List<LicenseProduct>();
            foreach (LicenseProduct product in productList)
            {
                if (ProductContainsFeature(product, licenseFeature))
                {
                    result.Add(product);
                }
            }

            return result;
        }

        /// <summary>
        /// The range check is inclusive at both ends: for a requested range 100 to 199, a product
        /// with features 50 and 150 matches on 150.
        /// </summary>
        private bool ProductContainsFeature(LicenseProduct product, LicenseFeature licenseFeature)
        {
            foreach (LicenseFeature feature in product.Features)
            {
                if (licenseFeature.MinId <= feature.Id && licenseFeature.MaxId >= feature.Id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each name is preceded by a carriage return, so "Alpha" and "Beta" give "\rAlpha\rBeta";
        /// an empty list gives an empty string. The constructor argument only sets the initial
        /// capacity.
        /// </summary>
        private string GetProductText(List<LicenseProduct> productList)
        {
            var builder = new StringBuilder(productList.Count);
            foreach (LicenseProduct item in productList)
            {
                builder.AppendFormat("\r{0}", item.Name);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the entry with the fewest days left; on a tie the earlier entry is kept, and an
        /// empty list throws ArgumentOutOfRangeException at index 0.
        /// </summary>
        private TemporaryFeatureInfo GetSmallerTimePeriod(
            List<KeyValuePair<string, TemporaryFeatureInfo>> products)
        {
            TemporaryFeatureInfo smallerTimePeriod = products[0].Value;
            foreach (KeyValuePair<string, TemporaryFeatureInfo> item in products)
            {
                if (item.Value.DaysLeft < smallerTimePeriod.DaysLeft)
                {
                    smallerTimePeriod = item.Value;
                }
            }

            return smallerTimePeriod;
        }

        /// <summary>
        /// Each name becomes a LicenseProduct with id 0 and no features, just for display. Choosing
        /// Manage Licenses opens the manager before the dialog result and selected item are
        /// returned.
        /// </summary>
        private ProductSelectionResult ShowTrialProductSelection(string message, IEnumerable<string> products)
        {
            List<LicenseProduct> licenseProducts =
                products.Select(x => new LicenseProduct(0, x, true, new List<LicenseFeature>())).ToList();
            var vm = new SelectTrialProductViewModel(licenseProducts, _applicationName) {Message = message};
            var wpfThreadHelper = new WpfThreadHelper();
            wpfThreadHelper.RunWpfWindow(() =>
                {
                    var appIcon = GetAppIcon();
                    return new SelectTrialProductView {DataContext = vm, Icon = appIcon};
                }, _currentCultureName, _parentHandle, _parentHandleValid);
            var dialogResult = vm.DialogResult;
            if (dialogResult == OkCancelDialogResult.ManageLicenses)
            {
                ShowManager(_trialLength, false);
            }

            return new ProductSelectionResult((int) dialogResult, vm.SelectedItem);
        }

        private FeatureLoginResult ResultFromLicenseStatus(LicenseStatus licenseStatus)
        {
            // The map is rebuilt on every call. A status not listed here throws
            // KeyNotFoundException, which the public LoginFeature shows as an error dialog.
            // Invalid maps to NotFound.
            var dictionary = new Dictionary<LicenseStatus, FeatureLoginResult>
            {
                [LicenseStatus.None] = FeatureLoginResult.None,
                [LicenseStatus.InvalidNoLicense] = FeatureLoginResult.NotFound,
                [LicenseStatus.InvalidExpired] = FeatureLoginResult.Expired,
                [LicenseStatus.InvalidNoAvailableLicenses] = FeatureLoginResult.ConcurrencyFull,
                [LicenseStatus.Invalid] = FeatureLoginResult.NotFound,
                [LicenseStatus.InvalidNotStarted] = FeatureLoginResult.TrialNotStarted,
                [LicenseStatus.Valid] = FeatureLoginResult.Success
            };

            return dictionary[licenseStatus];
        }

        /// <summary>
        /// Used only outside AllProduct mode; every failed status, whether expired or
        /// concurrency-full, becomes NotFound, unlike the mapping in ResultFromLicenseStatus.
        /// </summary>
        private FeatureLoginResult LoginFeatureSimple(LicenseFeature licenseFeature)
        {
            FeatureLoginResult result;
            LoginResult loginResult = InternalLoginFeature(licenseFeature);
            if (loginResult.Success)
            {
                result = FeatureLoginResult.Success;
            }
            else
            {
                result = FeatureLoginResult.NotFound;
            }

            return result;
        }

        private LoginResult GetLoginFeatureSimpleResult(LicenseFeature licenseFeature)
        {
            return InternalLoginFeature(licenseFeature);
        }

        private LoginResult InternalLoginFeature(LicenseFeature licenseFeature)
        {
            // In AllProduct mode every earlier successful feature is requested again along with this
            // one, so all of them are checked out together.
            IEnumerable<LicenseFeature> requiredLicenseFeature = _featureOccupationStrategy == FeatureOccupationStrategy.AllProduct
                ? GetRequestedFeatures(licenseFeature)
                : new List<LicenseFeature> { licenseFeature };
            LoginResult result = _licenseManager.LoginFeatures(requiredLicenseFeature);

            return result;
        }

        private bool ProductIdsAreUniqueAndNotEmpty(IEnumerable<LicenseProduct> products)
        {
            // For ids 3, 3 and 5 the count is 3 but the distinct non-zero count is 2, so the
            // result is false. Ids 0 and 4 give 2 against 1, also false. An empty list gives 0
            // against 0, true. The sequence is enumerated twice.
            int productsCount = products.Count();

            //trick. Don't capture product ids but only unique count. If it's different from products count there are duplicates!
            int nonEmptyUniqueCount = products.Where(x => x.Id != 0).Select(x => x.Id)
                .Distinct().Count();

            bool result = productsCount == nonEmptyUniqueCount;
            return result;
        }

        /// <summary>
        /// Writes to Name\Version\LicSettings\MessageOptions.txt under the roaming application data
        /// folder, creating the folders as needed. The whole file is replaced by one line, for
        /// example "DontShowTrialInfoAgain = True".
        /// </summary>
        private void SetDontShowTrialInfoAgain(bool option)
        {
            string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string companyProductLicenseSettingPath = _applicationName
                                                      + "\\" + _applicationVersion
                                                      + "\\LicSettings\\MessageOptions.txt";
            string messageOptionsPath = Path.Combine(appdata, companyProductLicenseSettingPath);
            string directory = Path.GetDirectoryName(messageOptionsPath);
            Directory.CreateDirectory(directory);
            string lineValue = string.Format("{0} = {1}", DontShowTrialInfoAgainEntryName, option);
            File.WriteAllText(messageOptionsPath, lineValue);
        }

        private bool GetDontShowTrialInfoAgain(string productName)
        {
            // The per-product flag is checked first, and the short-circuit skips reading the file
            // when it is already true.
            bool result = WasTrialInfoShownForProduct(productName) || GetOptionDontShowTrialInfoAgain();
            return result;
        }

        private bool WasTrialInfoShownForProduct(string productName)
        {
            // TryGetValue leaves false when the product has no entry.
            _trialInfoShownPerProduct.TryGetValue(productName, out bool result);
            return result;
        }

        private void MarkTrialInfoAsShownForProduct(string productName)
        {
            _trialInfoShownPerProduct[productName] = true;
        }

        /// <summary>
        /// Reads the file that SetDontShowTrialInfoAgain writes. A missing folder or file means
        /// false; any other IO error, such as denied access, reaches the caller.
        /// </summary>
        private bool GetOptionDontShowTrialInfoAgain()
        {
            string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string companyProductLicenseSettingPath = _applicationName
                                                      + "\\" + _applicationVersion
                                                      + "\\LicSettings\\MessageOptions.txt";
            string messageOptionsPath = Path.Combine(appdata, companyProductLicenseSettingPath);

            try
            {
                string[] lines = File.ReadAllLines(messageOptionsPath);
                return GetDontShowTrialInfoAgainOptionFromLines(lines);
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        private bool GetDontShowTrialInfoAgainOptionFromLines(string[] lines)
        {
            Dictionary<string, bool> entries = GetEntryValuesFromLines(lines);
            entries.TryGetValue(DontShowTrialInfoAgainEntryName.ToLower(), out bool result);
            return result;
        }

        /// <summary>
        /// Blank lines, lines without '=' and lines with an empty key are skipped. Text after a
        /// second '=' is ignored. A key appearing twice makes Dictionary.Add throw
        /// ArgumentException. For example, "DontShowTrialInfoAgain = True" gives the key
        /// "dontshowtrialinfoagain" and the value text " True".
        /// </summary>
        private Dictionary<string, bool> GetEntryValuesFromLines(string[] lines)
        {
            var result = new Dictionary<string, bool>();
            foreach (string item in lines)
            {
                string trimmedLine = item.Trim();
                if (string.IsNullOrEmpty(trimmedLine))
                {
                    continue;
                }

                string[] itemParts = trimmedLine.Split(new[] {'='});
                if (itemParts.Length < 2)
                {
                    continue;
                }

                string key = itemParts[0].Trim();
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }

                bool value = GetBoolFromText(itemParts[1]);
                result.Add(key.ToLower(), value);
            }

            return result;
        }

        /// <summary>
        /// bool.TryParse ignores case and surrounding white space, so " True" reads as true; empty
        /// or unparsable text gives false.
        /// </summary>
        private bool GetBoolFromText(string textValue)
        {
            if (string.IsNullOrEmpty(textValue))
            {
                return false;
            }

            bool.TryParse(textValue, out bool result);
            return result;
        }

        /// <summary>
        /// ProductOrder.txt lists one product id per line. For products 1, 2 and 3 and the lines
        /// "3", "9" and "1", the 9 is dropped, all ids are appended and duplicates removed, giving
        /// the order 3, 1, 2. OrderBy is stable, so products the file does not name keep their
        /// input order after the named ones. Without the file, the input order is kept.
        /// </summary>
        private IEnumerable<LicenseProduct> OrderProductsByUserOptions(IEnumerable<LicenseProduct> products)
        {
            const string productOrderFilename = "LicSettings\\ProductOrder.txt";

            var orderedProducts = products.ToList();

            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string filePath = _applicationName
                              + "\\" + _applicationVersion
                              + "\\" + productOrderFilename;
            string productOrderFullPath = Path.Combine(appData, filePath);

            if (File.Exists(productOrderFullPath))
            {
                string[] preferedOrder = File.ReadAllLines(productOrderFullPath);

                // Lines naming unknown ids are dropped.
                var productIdsFromProductOrderFile = preferedOrder.Select(x => x.Trim())
                    .Where(x => !string.IsNullOrEmpty(x) && products.Any(p => p.Id.ToString() == x)).ToList();
                productIdsFromProductOrderFile.AddRange(products.Select(x => x.Id.ToString()));
                List<string> validIds = productIdsFromProductOrderFile.Distinct().ToList();
                orderedProducts = orderedProducts.OrderBy(x => validIds.IndexOf(x.Id.ToString())).ToList();
            }

            return orderedProducts;
        }

        /// <summary>
        /// Unlike LoginFirstProduct, every product is attempted, and each success is added to the
        /// caller's list as it happens.
        /// </summary>
        private void LoginProducts(IEnumerable<LicenseProduct> products, List<LoginLicenseResult> result)
        {
            if (!ProductIdsAreUniqueAndNotEmpty(products))
            {
                throw new ArgumentException("Product ids can not be empty and must be unique.");
            }

            foreach (LicenseProduct product in products)
            {
                LoginLicenseResult loginResult = LoginProduct(product);

                if (loginResult.Success)
                {
                    result.Add(loginResult);
                }
                else
                {
                    // A failure with status priority 2 or more shows an error dialog, and the loop
                    // still continues with the next product.
                    if (LicenseStatusPriority.GetLicenseStatusPriority(loginResult.LicenseStatus) >= 2)
                    {
                        ShowMessage(Resources.LicensingFacade_ProblemCommunicatingWithServer + Environment.NewLine +
                                    loginResult.LicenseStatus.GetDescription(), DialogMode.Ok,
                                    Visibility.Collapsed, MessageType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// The dialog offers the manager link and the ask-again option; the callers treat 2 as
        /// "don't show again" and 3 as opening the manager.
        /// </summary>
        private int ShowProductTrialInformation(string productName, int daysLeft, DateTime expirationDate)
        {
            var vm = new MessageViewModel(_applicationName)
            {
                Message = string.Format(Resources.Trial_ProductIsOnTrial, productName, expirationDate, daysLeft),
            };
            vm.ManagerLinkVisibility = Visibility.Visible;
            vm.AskAgainVisibility = Visibility.Visible;

            var wpfThreadHelper = new WpfThreadHelper();

            wpfThreadHelper.RunWpfWindow(() =>
                {
                    var appIcon = GetAppIcon();
                    return new MessageView {DataContext = vm, Icon = appIcon};
                }, _currentCultureName, _parentHandle, _parentHandleValid);

            MessageResult result = vm.DialogResult;
            return (int) result;
        }

        /// <summary>
        /// Puts the exception message in the body and the stack trace in a visible text box, with
        /// the manager link hidden and OK as the only button.
        /// </summary>
        private int ShowMessageException(Exception exception)
        {
            var vm = new MessageViewModel(_applicationName, MessageType.Error)
            {
                ManagerLinkVisibility = Visibility.Collapsed,
                DialogMode = DialogMode.Ok,
                DontAskAgain = false,
                Message = exception.Message,
                TextBoxContent = exception.StackTrace,
                TextBoxVisibility = Visibility.Visible,
                SupportMessageIsVisible = true
            };

            var wpfThreadHelper = new WpfThreadHelper();

            wpfThreadHelper.RunWpfWindow(() =>
                {
                    var appIcon = GetAppIcon();
                    return new MessageView {DataContext = vm, Icon = appIcon};
                }, _currentCultureName, _parentHandle, _parentHandleValid);

            MessageResult result = vm.DialogResult;
            return (int) result;
        }

        private int ShowMessage(string message, DialogMode dialogMode = DialogMode.Ok,
            Visibility managerLinkVisibility = Visibility.Collapsed, MessageType messageType = MessageType.Information)
        {
            // Calls InternalShowMessage with the ask-again option hidden.
            return InternalShowMessage(message, false, dialogMode, managerLinkVisibility, messageType);
        }

        private int InternalShowMessage(string message, bool askAgainIsVisible, DialogMode dialogMode = DialogMode.Ok,
            Visibility managerLinkVisibility = Visibility.Collapsed,
            MessageType messageType = MessageType.Information)
        {
            // A Yes/No dialog always shows as a question, whatever message type the caller passed.
            if (dialogMode == DialogMode.YesNo)
            {
                messageType = MessageType.Question;
            }

            var vm = new MessageViewModel(_applicationName, messageType)
            {
                ManagerLinkVisibility = managerLinkVisibility,
                Message = message,
                DialogMode = dialogMode
            };

            if (askAgainIsVisible)
            {
                vm.AskAgainVisibility = Visibility.Visible;
            }

            var wpfThreadHelper = new WpfThreadHelper();

            wpfThreadHelper.RunWpfWindow(() =>
                {
                    var appIcon = GetAppIcon();
                    return new MessageView {DataContext = vm, Icon = appIcon};
                }, _currentCultureName, _parentHandle, _parentHandleValid);

            MessageResult result = vm.DialogResult;
            return (int) result;
        }

        /// <summary>
        /// Returns the cached bitmap when there is one; otherwise returns null when no file name is
        /// set or the file is missing beside this assembly.
        /// </summary>
        private BitmapSource GetAppIcon()
        {
            if (_iconBitmapImage != null)
                return _iconBitmapImage;

            if (string.IsNullOrEmpty(_iconFilename))
                return null;

            try
            {
                var assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var ico = Path.Combine(assemblyDir, _iconFilename);
                if (!File.Exists(ico))
                    return null;
                var uri = new Uri(ico);
                _iconBitmapImage = new BitmapImage(uri);
                // A frozen bitmap can be shared by windows created on different threads.
                _iconBitmapImage.Freeze();

                return _iconBitmapImage;
            }
            catch (Exception e)
            {
                // Errors go to a WinForms message box; showing them through ShowMessageException
                // would call GetAppIcon again.
                System.Windows.Forms.MessageBox.Show(e.Message + "\n\n" + e.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Collects the features of every product whose trial info holds the trial feature, widens
        /// each to the trial range width, and asks the manager for the products containing them.
        /// The list is also kept in _autoProducts.
        /// </summary>
        private List<LicenseProduct> GetProductsFromTrialInfo()
        {
            List<LicenseProduct> productsContainingTrialFeature = ExtractProductsFromTrialInfo(_trialFeature);

            var allfeatures = productsContainingTrialFeature.SelectMany(x => x.Features).Distinct();
            List<LicenseFeature> features = allfeatures.ToList();
            features = SyncFeatureRangeWithTrialFeature(features);

            _autoProducts = _licenseManager.GetProductsContainingFeatures(features);
            return _autoProducts;
        }

        /// <summary>
        /// Each feature starts at its own MinId and takes the trial range's width. For a trial
        /// range of 1000 to 1099 the width is 99, so a feature starting at 250 becomes 250 to 349.
        /// </summary>
        private List<LicenseFeature> SyncFeatureRangeWithTrialFeature(List<LicenseFeature> features)
        {
            int range = _trialFeature.MaxId - _trialFeature.MinId;
            return features.Select(x => new LicenseFeature(x.MinId, x.MinId + range)).ToList();
        }

        private List<LicenseProduct> ExtractProductsFromTrialInfo(LicenseFeature trialFeature)
        {
            List<LicenseProduct> products = _licenseManager.GetProductsFromTrialInfo(trialFeature);
            return products;
        }

        private bool ApplyTrial()
        {
            bool result = false;
            try
            {
                // Called once from Initialize; exceptions become an error dialog and a false
                // result.
                result = _licenseManager.ApplyTrial();
            }
            catch (Exception ex)
            {
                ShowMessageException(ex);
            }

            return result;
        }

        /// <summary>
        /// Looks first among the assemblies this one references and, failing that, for a DLL named
        /// after the requested assembly in this assembly's folder. Any exception, or no match,
        /// returns null so the runtime reports its own load failure.
        /// </summary>
        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                Assembly assembly = null;
                string assemblyPath = string.Empty;

                // This handler is called only when the common language runtime tries to bind to the assembly and fails.
                System.Reflection.Assembly objExecutingAssemblies;
                objExecutingAssemblies = System.Reflection.Assembly.GetExecutingAssembly();
                AssemblyName[] assemblyList = objExecutingAssemblies.GetReferencedAssemblies();
                // Search assembly is the referenced assembly list.
                AssemblyName assemblyToLoad = Array.Find(assemblyList, delegate(AssemblyName a) { return a.Name == args.Name; });

                if (assemblyToLoad != null)
                {
                    // If found in assembly load from code base.
                    assembly = Assembly.LoadFrom(assemblyToLoad.CodeBase);
                }
                else
                {
                    // Keeps the text before the first comma, so "Foo.Bar, Culture=neutral" looks
                    // for Foo.Bar.dll. A name without a comma makes Substring throw, and the catch
                    // returns null.
                    assemblyPath = Path.Combine(location, args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll");
                    if (!string.IsNullOrEmpty(assemblyPath))
                    {
                        if (File.Exists(assemblyPath))
                        {
                            TraceUtil.TraceIt("Assembly to load: {0} - File was found in: {1}", args.Name, assemblyPath);
                            assembly = Assembly.LoadFrom(assemblyPath);
                        }
                    }
                }

                return assembly;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Changes the culture and UI culture of the calling thread only; an empty or null name
        /// leaves them unchanged, and neither _currentCultureName nor Resources.Culture is touched.
        /// </summary>
        private void InitializeCulture(string culture)
        {
            if (string.IsNullOrEmpty(culture))
                return;

            var cultureInfo = new CultureInfo(culture);
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }

        /// <summary>
        /// Maps each feature id of the logged-in product to whether the manager reports it logged
        /// in; a product listing the same id twice makes Add throw.
        /// </summary>
        private IReadOnlyDictionary<int, bool> GetFeatureResult(LoginResult loginResult)
        {
            var objectForKey = new Dictionary<int, bool>();
            IEnumerable<Tuple<LicenseProduct, HostInfo>> loggedInProducts = _licenseManager.GetLoggedInProducts();
            foreach (LicenseFeature item in loginResult.LoggedInProduct.Features)
            {
                objectForKey.Add(item.Id, _licenseManager.IsFeatureLoggedIn(item));
            }

            var result = new ReadOnlyDictionary<int, bool>(objectForKey);
            return result;
        }

        /// <summary>
        /// An existing product with the same id is kept, and the new one is not added.
        /// </summary>
        private void UpdateProductList(List<LicenseProduct> products, LicenseProduct product)
        {
            if (!products.Any(x => x.Id == product.Id))
            {
                products.Add(product);
            }
        }

        private string GetValidServerAddress(string serverAddress)
        {
            serverAddress = serverAddress.Trim();
            if (!serverAddress.EndsWith("/"))
            {
                serverAddress = string.Concat(serverAddress, "/");
            }

            return serverAddress;
        }

        /// <summary>
        /// Collects the distinct feature ids across _products and leaves out the trial feature's
        /// id. For products with features 10 and 11, and 11 and 12, and trial id 11, the result is
        /// 10 and 12.
        /// </summary>
        private List<int> GetFeaturesForC2V()
        {
            var result = new List<int>();
            result.AddRange(_products.SelectMany(x => x.Features.Select(y => y.Id))
                .Distinct()
                .Where(x => x != _trialFeature.Id)
                .ToList());

            return result.Distinct().ToList();
        }

        /// <summary>
        /// ToList makes a new list, so adding the requested feature leaves _requiredFeatures
        /// unchanged; only LoginFeature(int) adds to it. With required features 5 and 7, asking for
        /// 9 gives 5, 7, 9, and asking for 7 gives 5, 7.
        /// </summary>
        private IEnumerable<LicenseFeature> GetRequestedFeatures(LicenseFeature licenseFeature)
        {
            List<LicenseFeature> result = _requiredFeatures.ToList();
            if (_requiredFeatures.All(x => x.Id != licenseFeature.Id))
            {
                result.Add(licenseFeature);
            }

            return result;
        }

        private IEnumerable<LicenseFeature> GetRequestedFeatures(int featureId)
        {
            return GetRequestedFeatures(new LicenseFeature(featureId));
        }

        /// <summary>
        /// The product joins _products before the login, so it stays known even when the login
        /// fails. Each success appends to LoggedInProducts, with no check for an existing entry of
        /// the same product. A failure returns a result with empty strings, no feature map and the
        /// manager's status.
        /// </summary>
        private LoginLicenseResult LoginProduct(LicenseProduct product)
        {
            UpdateProductList(_products, product);
            LoginResult loginResult = _licenseManager.Login(new[] {product});
            if (loginResult.Success)
            {                
                var licenseLoginResult = new LoginLicenseResult(true,
                                                                loginResult.HostInfo.Id,
                                                                0,
                                                                loginResult.HostInfo.Id,
                                                                0,
                                                                loginResult.LoggedInProduct.Id,
                                                                loginResult.ProductEmsId,
                                                                GetFeatureResult(loginResult),
                                                                loginResult.LicenseType,
                                                                loginResult.ExpirationDate,
                                                                loginResult.LicenseStatus);
                LoggedInProducts.Add(licenseLoginResult);
                return licenseLoginResult;
            }
            else
                return new LoginLicenseResult(false,
                                              string.Empty,
                                              0,
                                              string.Empty,
                                              0,
                                              product.Id,
                                              loginResult.ProductEmsId,
                                              null,
                                              default(LicenseType),
                                              new DateTime(1900, 1, 1),
                                              loginResult.LicenseStatus);
        }

        /// <summary>
        /// Builds single-id features from the stored ids and reports whether the manager validates
        /// them all as one set.
        /// </summary>
        private bool ValidateAllFeatures(IEnumerable<int> features)
        {
            IEnumerable<LicenseFeature> licenseFeatures = features.Select(x => new LicenseFeature(x));
            LoginResult result = _licenseManager.ValidateFeatures(licenseFeatures);
            return result.Success;
        }

        /// <summary>
        /// Selects the known products that have an entry in LoggedInProducts and logs them out in
        /// _products order; true when none are logged in.
        /// </summary>
        private bool LogoutAllLoggedInProducts()
        {
            bool successfulLogout = true;
            if (LoggedInProducts != null && LoggedInProducts.Any())
            {
                IEnumerable<LicenseProduct> loggedInProducts =
                    _products.Where(
                        product =>
                            LoggedInProducts.Any(loggedProduct => loggedProduct.LoggedInProductId == product.Id));
                successfulLogout = LogoutAllProducts(loggedInProducts);
            }

            return successfulLogout;
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once; later calls return at once. Disposing logs out the logged-in products and
        /// then disposes the manager, and the null check covers a facade that was never
        /// initialized.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                LogoutAllLoggedInProducts();
                ((IDisposable)_licenseManager)?.Dispose();
            }

            _disposed = true;
        }

        #endregion
    }
}
