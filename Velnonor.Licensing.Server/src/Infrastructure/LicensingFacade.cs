/*
 * Wraps a Sentinel-based license manager, a read-only license manager and a logic manager behind
 * one object. The server uses it to log features and products in and out, apply updates, and query
 * trial, warranty and host data. The constructor builds all three managers from the vendor code
 * and arguments, but creates the product manager and sets IsInitialized only when the Sentinel
 * manager initializes; many public calls first pass through FacadeGuard, which throws otherwise.
 * Feature login branches on the occupation strategy, with per-product trial-message bookkeeping
 * kept in a dictionary for SingleFeature. Dispose logs out products before disposing the license
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Assemblies;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.ApiModels;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.ExperimentalFeatures;
using Velnonor.Licensing.Logic;
using Velnonor.Licensing.Sentinel;
using VELNONOR.Utils.Diagnostics;
using Velnonor.Licensing.Server.Managers;

namespace Velnonor.Licensing.Server.Infrastructure
{
    /// <summary>
    /// Disposing releases logged-in products and the Sentinel manager; the _disposed flag makes a
    /// second Dispose do nothing.
    /// </summary>
    internal sealed class LicensingFacade : IDisposable
    {
        /// <summary>
        /// Name under which the resolved vendor code is registered with the read-only manager;
        /// distinct from the vendorKey local in the constructor, which holds the code itself.
        /// </summary>
        private static readonly String _vendorKey = "FacadeKey";

        private readonly ApplicationArguments _applicationArguments;
        private readonly LicenseOptions _licenseOptions;
        private readonly IReadonlyLicenseManager _readonlyLicenseManager;
        private readonly ILogicLicenseManager _logicLicenseManager;
        private readonly ILicensingUpdateManager _updateManager;
        /// <summary>
        /// Empty here, so the malfunction call in the constructor falls back to the thread's
        /// current culture.
        /// </summary>
        private readonly String _currentCultureName = String.Empty;
        private Boolean _disposed = false;
        
        /// <summary>
        /// Extra features that GetRequestedFeatures adds to the login set; when the list is empty
        /// only the requested feature is sent.
        /// </summary>
        private readonly List<LicenseFeature> _requiredFeatures = new List<LicenseFeature>();
        private List<LicenseProduct> _products = new List<LicenseProduct>();
        /// <summary>
        /// Starts as SingleProduct; any value other than SingleFeature routes feature login and
        /// logout to the per-feature path. It is separate from the strategy passed to the Sentinel
        /// manager from LicenseOptions.
        /// </summary>
        private FeatureOccupationStrategy _featureOccupationStrategy = FeatureOccupationStrategy.SingleProduct;
        /// <summary>
        /// Cache of the last product list found by GetProductsFromTrialInfo.
        /// </summary>
        private List<LicenseProduct> _autoProducts;
        /// <summary>
        /// Maps product name to true once the trial message is marked as shown; absent names read
        /// as false, so suppression starts only after the first successful trial login of that
        /// product within this instance.
        /// </summary>
        private Dictionary<String, Boolean> _trialInfoShownPerProduct = new Dictionary<String, Boolean>();

        public Boolean IsInitialized { get; }
        public AdminApiStatus InitializationError { get; }

        public ILicenseManager LicenseManager { get; }

        public ILicenseProductManager LicenseProductManager { get; }

        /// <summary>
        /// The Sentinel manager is created first and its IsInitialized decides the outcome; the
        /// read-only and logic managers are built either way, but LicenseProductManager is created
        /// only on success. On failure the error is stored, the malfunction hook runs unless
        /// silentMode is set, and IsInitialized stays false so guarded calls throw.
        /// </summary>
        public LicensingFacade(
            ApplicationArguments applicationArguments,
            ServerArguments serverArguments,
            LicenseOptions licenseOptions,
            ILicensingUpdateManager updateManager,
            IExperimentalFeatureAPI experimentalFeatureAPI,
            Boolean silentMode = false)
        {
            IsInitialized = false;
            // Maps the server's vendor code type to the actual vendor code passed to both the
            // Sentinel and read-only managers.
            String vendorKey = VendorCodesMapper.GetVendorCode(serverArguments.VendorCodeType);

            _applicationArguments = applicationArguments;
            _licenseOptions = licenseOptions;
            _updateManager = updateManager;
            LicenseManager = new SentinelLicenseManager(
                new SentinelManagerInitializationArgs(
                    vendorKey,
                    _applicationArguments.TrialRange,
                    _licenseOptions.FeatureOccupationStrategy));

            // The API client wraps the experimental feature API and is handed only to the logic
            // manager.
            var apiCallClient = new ApiCallClient(experimentalFeatureAPI);

            _readonlyLicenseManager = new ReadonlyLicenseManager(new SentinelConfigurationManager(), new HaspOperation());
            _readonlyLicenseManager.AddVendorCode(_vendorKey, vendorKey);

            // Within this class the logic manager is used only by GetWarrantyPlanStatus.
            _logicLicenseManager = new LogicLicenseManager(_readonlyLicenseManager, apiCallClient);

            if (LicenseManager.IsInitialized == false)
            {
                InitializationError = LicenseManager.InitializationError;

                if (silentMode == false)
                {
                    // Uses the cached culture name when set, otherwise the thread's two-letter ISO
                    // language code, for example "de" for German.
                    ShowDriverMalfunction(
                        InitializationError,
                        String.IsNullOrEmpty(_currentCultureName) == false
                            ? _currentCultureName
                            : Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName);
                }

                IsInitialized = false;
                return;
            }

            LicenseProductManager = new LicenseProductManager(LicenseManager, applicationArguments);
            IsInitialized = true;
        }

        /// <summary>
        /// Collects every container the Sentinel manager currently has logged in and hands the
        /// whole set to the update manager in one call.
        /// </summary>
        public async Task<IEnumerable<LicenseUpdateResultModel>> UpdateAllLoggedInLicensesAsync()
        {
            FacadeGuard();
            var allLicensesToUpdate = LicenseManager.GetAllLoggedInContainers();

            return await _updateManager.UpdateLicensesAsync(allLicensesToUpdate);
        }

        /// <summary>
        /// Applies a V2C update string through the read-only manager rather than the Sentinel
        /// manager.
        /// </summary>
        public IUpdateLicenseResult UpdateFromString(String updateContent)
        {
            FacadeGuard();
            return _readonlyLicenseManager.ApplyV2C(updateContent);
        }

        /// <summary>
        /// Sends every HASP ID known to the Sentinel manager together with the application name.
        /// </summary>
        public WarrantyPlanResult GetWarrantyPlanStatus()
        {
            FacadeGuard();
            var wpArguments = new WarrantyPlanArgs()
            {
                ApplicationName = _applicationArguments.ApplicationName,
                HaspIds = LicenseManager.GetAllHaspIds().ToArray()
            };

            // Result blocks the calling thread until the async query finishes, and any failure
            // surfaces wrapped in an AggregateException.
            var result = _logicLicenseManager.GetWarrantyPlanStatusAsync(wpArguments).Result;

            return result;
        }

        /// <summary>
        /// Trial feature ID and trial length come from the product manager, so this needs a
        /// successful initialization.
        /// </summary>
        public DateTime GetTrialExpirationDate()
        {
            FacadeGuard();
            var trialDetails = LicenseManager.GetTrialDetails(LicenseProductManager.TrialFeature.Id, LicenseProductManager.TrialLength);
            return trialDetails.FinishDate;
        }

        /// <summary>
        /// Host data covers the non-trial feature IDs of the cached product list; includePortLock
        /// is passed through unchanged.
        /// </summary>
        public String GetHostData(Boolean includePortLock)
        {
            this.FacadeGuard();
            var features = this.GetFeaturesForC2V();
            return this.LicenseManager.GetHostData(features, includePortLock);
        }

        /// <summary>
        /// Logs the ID to the console, then chooses the path by strategy: SingleFeature goes
        /// through LoginFeatureAllProduct with its trial-message handling, anything else through
        /// LoginFeatureSimple, which reports only Success or Failed.
        /// </summary>
        public FeatureLoginResult LoginFeature(LicenseFeature licenseFeature, Boolean silentMode = false)
        {
            Console.WriteLine($"[LicenseFacade] Login Feature (LicenseFeature) [{licenseFeature.Id}]");

            if (_featureOccupationStrategy != FeatureOccupationStrategy.SingleFeature)
                return this.LoginFeatureSimple(licenseFeature);
            else
                return this.LoginFeatureAllProduct(licenseFeature, silentMode);
        }

        /// <summary>
        /// Under SingleFeature a logout releases every logged-in feature via LogoutAll, so the
        /// argument is only logged; otherwise only that ID is logged out.
        /// </summary>
        public Boolean LogoutFeature(Int32 feature)
        {
            FacadeGuard();
            Console.WriteLine($"[LicenseFacade] Logout Feature (LicenseFeature) [{feature}]");

            if (_featureOccupationStrategy != FeatureOccupationStrategy.SingleFeature)
                return LicenseManager.LogoutFeature(feature);
            else
                return LicenseManager.LogoutAll();
        }

        /// <summary>
        /// Logs each ID first, then hands the whole sequence to the manager in one call, so a
        /// lazily built sequence is enumerated twice.
        /// </summary>
        public Boolean LogoutFeatures(IEnumerable<LicenseFeature> features)
        {
            this.FacadeGuard();
            foreach (var feature in features)
            {
                Console.WriteLine($"[LicenseFacade] Logout Feature (LicenseFeature) [{feature.Id}]");
            }
            return this.LicenseManager.LogoutFeatures(features);
        }

        /// <summary>
        /// Does not call FacadeGuard; the result is traced before being returned.
        /// </summary>
        public Boolean IsFeatureLoggedIn(LicenseFeature licenseFeature)
        {
            Boolean isFeatureLoggedIn = this.LicenseManager.IsFeatureLoggedIn(licenseFeature);
            TraceUtil.TraceIt($"[LicenseFacade] IsFeatureLoggedIn(LicenseFeature)[{licenseFeature.Id} - {isFeatureLoggedIn}]");
            
            return isFeatureLoggedIn;
        }

        /// <summary>
        /// Goes through LicenseProductManager, which exists only after successful initialization.
        /// </summary>
        public LoggedInResult IsProductLoggedIn(LicenseProduct licenseProduct)
        {
            LoggedInResult isProductLoggedIn = this.LicenseProductManager.IsProductLoggedIn(licenseProduct);
            TraceUtil.TraceIt($"[LicenseFacade] IsProductLoggedIn(LicenseProduct)[{licenseProduct.Id} - {isProductLoggedIn.State}]");
            
            return isProductLoggedIn;
        }

        /// <summary>
        /// Same routing as LoginFeature, but returns the manager's full LoginResult instead of a
        /// reduced FeatureLoginResult.
        /// </summary>
        public LoginResult GetLoginFeatureResult(LicenseFeature licenseFeature, Boolean silentMode)
        {
            Console.WriteLine($"[LicenseFacade] Login Feature (LicenseFeature) [{licenseFeature.Id}]");

            if (_featureOccupationStrategy != FeatureOccupationStrategy.SingleFeature)
                return this.GetLoginFeatureSimpleResult(licenseFeature);
            else
                return this.GetLoginFeatureAllProductResult(licenseFeature, silentMode);
        }

        /// <summary>
        /// This and the following product calls delegate directly to LicenseProductManager without
        /// FacadeGuard.
        /// </summary>
        public LoginLicenseResult LoginFirstProduct(IEnumerable<LicenseProduct> products)
        {
            return this.LicenseProductManager.LoginFirstProduct(products);
        }

        public IEnumerable<LoginLicenseResult> LoginAllProducts(IEnumerable<LicenseProduct> products)
        {
            return this.LicenseProductManager.LoginAllProducts(products);
        }

        public Boolean LogoutProduct(LicenseProduct product)
        {
            return this.LicenseProductManager.LogoutProduct(product);
        }

        public Boolean LogoutAllProducts(IEnumerable<LicenseProduct> products)
        {
            return this.LicenseProductManager.LogoutAllProducts(products);
        }

        public void ShowDriverMalfunction(AdminApiStatus status, String twoLetterISOLanguageName)
        {
        }

        public void UpdateProductList(IEnumerable<LicenseProduct> products)
        {
            this.LicenseProductManager.UpdateProductList(products);
        }

        /// <summary>
        /// Throws InvalidOperationException whose message the Sentinel manager builds from the
        /// stored initialization error.
        /// </summary>
        private void FacadeGuard()
        {
            if (IsInitialized == false)
                throw new InvalidOperationException(SentinelLicenseManager.GetSentinelAccessCodeMessage(InitializationError));
        }

        /// <summary>
        /// Logs the feature in directly. For a successful trial login outside silent mode, the
        /// product is marked as shown unless it already was or the settings file opts out. The
        /// status is then mapped to a FeatureLoginResult.
        /// </summary>
        private FeatureLoginResult LoginFeatureAllProduct(LicenseFeature licenseFeature, Boolean silentMode = false)
        {
            FacadeGuard();
            var result = LicenseManager.LoginFeature(licenseFeature);

            if (silentMode == false)
            {
                if (result.LicenseStatus == LicenseStatus.Success && result.FeatureInfo.LicenseType == LicenseType.Trial)
                {
                    var dontShowTrialInfoAgain = GetDontShowTrialInfoAgain(result.FeatureInfo.ProductName);

                    if (!dontShowTrialInfoAgain)
                    {
                        MarkTrialInfoAsShownForProduct(result.FeatureInfo.ProductName);
                    }
                }
            }

            return ResultFromLicenseStatus(result.LicenseStatus);
        }

        /// <summary>
        /// Same trial bookkeeping as LoginFeatureAllProduct. On a Failed status it also loads the
        /// trial-info products and narrows them to those whose features fall in the requested
        /// feature's range; the manager's result is returned unchanged.
        /// </summary>
        private LoginResult GetLoginFeatureAllProductResult(LicenseFeature licenseFeature, Boolean silentMode)
        {
            this.FacadeGuard();
            var result = this.LicenseManager.LoginFeature(licenseFeature);

            if (!silentMode)
            {
                if (result.LicenseStatus == LicenseStatus.Success && result.FeatureInfo.LicenseType == LicenseType.Trial)
                {
                    var dontShowTrialInfoAgain = this.GetDontShowTrialInfoAgain(result.FeatureInfo.ProductName);

                    if (!dontShowTrialInfoAgain)
                    {
                        this.MarkTrialInfoAsShownForProduct(result.FeatureInfo.ProductName);
                    }
                }

                if (result.LicenseStatus == LicenseStatus.Failed)
                {
                    var autoProducts = this.GetProductsFromTrialInfo();
                    var filteredProducts = this.FilterProductListForFeature(autoProducts, licenseFeature);

                    // Currently handled by calling application
                    var productText = this.GetProductText(filteredProducts);
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps the input order; an empty input gives an empty list.
        /// </summary>
        private List<LicenseProduct> FilterProductListForFeature(List<LicenseProduct> productList, LicenseFeature licenseFeature)
        {
            var filteredProducts = new List<LicenseProduct>();

            foreach (var product in productList)
            {
                if (this.ProductContainsFeature(product, licenseFeature))
                {
                    filteredProducts.Add(product);
                }
            }

            return filteredProducts;
        }

        private Boolean ProductContainsFeature(LicenseProduct product, LicenseFeature licenseFeature)
        {
            foreach (LicenseFeature prodFeature in product.Features)
            {
                // A product matches if any of its feature IDs lies within the inclusive
                // MinId..MaxId range of the requested feature; for example, range 100..199 matches
                // IDs 150 and 199 but not 200.
                if (licenseFeature.MinId <= prodFeature.Id && licenseFeature.MaxId >= prodFeature.Id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Prefixes each name with a carriage return, so products A and B give "\rA\rB" and an
        /// empty list gives an empty string.
        /// </summary>
        private String GetProductText(List<LicenseProduct> productList)
        {
            var stringBuilder = new System.Text.StringBuilder();
            foreach (var product in productList)
            {
                stringBuilder.AppendFormat("\r{0}", product.Name);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Maps statuses one to one, except ExpirationDateOutOfRange, which is reported as Failed;
        /// Unknown and any unlisted value become Unknown.
        /// </summary>
        private FeatureLoginResult ResultFromLicenseStatus(LicenseStatus licenseStatus)
        {
            switch (licenseStatus)
            {
                case LicenseStatus.ExpirationDateOutOfRange:
                    return FeatureLoginResult.Failed;
                case LicenseStatus.InstanceLimitExceeded:
                    return FeatureLoginResult.InstanceLimitExceeded;
                case LicenseStatus.NoLicenseForCurrenPlatform:
                    return FeatureLoginResult.NoLicenseForCurrentPlatform;
                case LicenseStatus.Failed:
                    return FeatureLoginResult.Failed;
                case LicenseStatus.PasscodeNotFound:
                    return FeatureLoginResult.PasscodeNotFound;
                case LicenseStatus.Success:
                    return FeatureLoginResult.Success;
                case LicenseStatus.Unknown:
                default:
                    return FeatureLoginResult.Unknown;
            }
        }

        /// <summary>
        /// Reduces the full result to Success or Failed, so detailed statuses such as an exceeded
        /// instance limit are reported as Failed.
        /// </summary>
        private FeatureLoginResult LoginFeatureSimple(LicenseFeature licenseFeature)
        {
            var result = this.InternalLoginFeature(licenseFeature);
            var featureLoginResult = result.Success ? FeatureLoginResult.Success : FeatureLoginResult.Failed;
            return featureLoginResult;
        }

        private LoginResult GetLoginFeatureSimpleResult(LicenseFeature licenseFeature)
        {
            return this.InternalLoginFeature(licenseFeature);
        }

        private LoginResult InternalLoginFeature(LicenseFeature licenseFeature)
        {
            this.FacadeGuard();
            // Strategies other than SingleFeature send only the requested feature; SingleFeature
            // sends the required features plus the requested one.
            IEnumerable<LicenseFeature> features = this._featureOccupationStrategy != FeatureOccupationStrategy.SingleFeature
                ? new List<LicenseFeature> { licenseFeature }
                : this.GetRequestedFeatures(licenseFeature);

            return this.LicenseManager.LoginFeatures(features);
        }

        private Boolean GetDontShowTrialInfoAgain(String productName)
        {
            // Short-circuits: the settings file is read only when the product has not already been
            // marked as shown.
            var dontShowTrialInfoAgain = this.WasTrialInfoShownForProduct(productName) || this.GetOptionDontShowTrialInfoAgain();

            return dontShowTrialInfoAgain;
        }

        private Boolean WasTrialInfoShownForProduct(String productName)
        {
            Boolean wasShown;
            // TryGetValue leaves wasShown false for unknown names; a null name throws
            // ArgumentNullException.
            _trialInfoShownPerProduct.TryGetValue(productName, out wasShown);
            return wasShown;
        }

        private void MarkTrialInfoAsShownForProduct(String productName)
        {
            _trialInfoShownPerProduct[productName] = true;
        }

        /// <summary>
        /// Reads MessageOptions.txt under ApplicationData\name\version\LicSettings on every call. A
        /// missing folder or file counts as false, while other I/O errors propagate to the caller.
        /// </summary>
        private Boolean GetOptionDontShowTrialInfoAgain()
        {
            String roamingAppdataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            String roamingPath = _applicationArguments.ApplicationName + "\\" + _applicationArguments.ApplicationVersion + "\\LicSettings\\MessageOptions.txt";
            String messageOptionsPath = Path.Combine(roamingAppdataPath, roamingPath);

            try
            {
                var lines = File.ReadAllLines(messageOptionsPath);
                return this.GetDontShowTrialInfoAgainOptionFromLines(lines);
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

        private Boolean GetDontShowTrialInfoAgainOptionFromLines(String[] lines)
        {
            var entryValues = this.GetEntryValuesFromLines(lines);

            // Keys are stored lower-case, so the lookup lower-cases the name too; a missing key or
            // a value other than true gives false.
            return entryValues.TryGetValue("DontShowTrialInfoAgain".ToLower(), out var dontShowTrialInfoAgain) && dontShowTrialInfoAgain;
        }

        /// <summary>
        /// Parses name=value lines, skipping blank lines, lines without '=' and lines with an empty
        /// name. Only the first two parts are used, so "a=true=x" reads as true. Names are
        /// lower-cased, and Add throws ArgumentException when two lines share a name after
        /// lower-casing; the file reader's catches do not handle that exception.
        /// </summary>
        private Dictionary<String, Boolean> GetEntryValuesFromLines(String[] lines)
        {
            var entryValues = new Dictionary<String, Boolean>();
            foreach (var line in lines)
            {
                var trimmedLine = line.Trim();
                if (!String.IsNullOrEmpty(trimmedLine))
                {
                    var lineParts = trimmedLine.Split('=');
                    if (lineParts.Length >= 2)
                    {
                        var entryName = lineParts[0].Trim();
                        if (!String.IsNullOrEmpty(entryName))
                        {
                            var entryValue = this.GetBoolFromText(lineParts[1]);
                            entryValues.Add(entryName.ToLower(), entryValue);
                        }
                    }
                }
            }
            return entryValues;
        }

        /// <summary>
        /// Anything Boolean.TryParse rejects, such as "yes" or "1", reads as false.
        /// </summary>
        private Boolean GetBoolFromText(String textValue)
        {
            if (String.IsNullOrEmpty(textValue))
                return false;

            if (!Boolean.TryParse(textValue, out Boolean result))
                return false;

            return result;
        }

        /// <summary>
        /// Takes the products from the trial info and flattens their distinct features, widening
        /// each to the trial feature's range. It then asks the manager for products containing
        /// those features and caches the list in _autoProducts.
        /// </summary>
        private List<LicenseProduct> GetProductsFromTrialInfo()
        {
            this.FacadeGuard();
            var productsFromTrialInfo = this.ExtractProductsFromTrialInfo(this.LicenseProductManager.TrialFeature);
            var exact = productsFromTrialInfo.SelectMany(x => x.Features).Distinct().ToList();
            exact = SyncFeatureRangeWithTrialFeature(exact);
            _autoProducts = this.LicenseManager.GetProductsContainingFeatures(exact);
            return _autoProducts;
        }

        private List<LicenseFeature> SyncFeatureRangeWithTrialFeature(List<LicenseFeature> features)
        {
            //Bogus: We provide product features (ranges) while we need actual features. Because there is no standard we temporarily set it the the range of the trial feature.
            var range = this.LicenseProductManager.TrialFeature.MaxId - this.LicenseProductManager.TrialFeature.MinId;

            // Example: trial feature 10..19 gives a range of 9, so a feature with MinId 200
            // becomes 200..209; the original MaxId is discarded.
            return features.Select(x => new LicenseFeature(x.MinId, x.MinId + range)).ToList();
        }

        private List<LicenseProduct> ExtractProductsFromTrialInfo(LicenseFeature trialFeature)
        {
            this.FacadeGuard();

            var trialResult = this.LicenseManager.GetProductsFromTrialInfo(trialFeature);

            return trialResult;
        }

        /// <summary>
        /// Guarded pass-through to the Sentinel manager's trial activation.
        /// </summary>
        private Boolean ApplyTrial()
        {
            this.FacadeGuard();
            return this.LicenseManager.ApplyTrial();
        }

        /// <summary>
        /// If the requested name matches a referenced assembly of this assembly, that assembly is
        /// loaded from its CodeBase. Otherwise the text before the first comma plus ".dll" is
        /// looked up beside the executing assembly. Any exception, including a name without a
        /// comma, yields null, which tells the runtime this handler found nothing.
        /// </summary>
        private Assembly OnAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            try
            {
                var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                Assembly current = null;
                var referencedAssemblyPath = String.Empty;

                var root = Assembly.GetExecutingAssembly();
                var list = root.GetReferencedAssemblies();
                var reference = Array.Find(list, a => a.Name == args.Name);
                if (reference != null)
                {
                    current = Assembly.LoadFrom(reference.CodeBase);
                }
                else
                {
                    referencedAssemblyPath = Path.Combine(
                        assemblyPath,
                        args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll");
                    System.Diagnostics.Debug.WriteLine(referencedAssemblyPath);

                    if (!String.IsNullOrEmpty(referencedAssemblyPath) && File.Exists(referencedAssemblyPath))
                    {
                        //LicenseReferences are probably loaded from outside the bin directory --> our current directory
                        Console.WriteLine("Assembly to load: {0} - File was found in: {1}", args.Name, referencedAssemblyPath);

                        current = Assembly.LoadFrom(referencedAssemblyPath);
                    }
                }

                return current;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.ToString());
                return null;
            }
        }

        private String GetValidServerAddress(String serverAddress)
        {
            serverAddress = serverAddress.Trim();
            if (!serverAddress.EndsWith("/"))
                serverAddress += "/";
            return serverAddress;
        }

        private List<Int32> GetFeaturesForC2V()
        {
            var features = new List<Int32>();

            // Example: products with feature IDs {1,2} and {2,5} and trial ID 5 give [1,2],
            // because the trial feature is left out of the C2V request.
            var items = this._products
                .SelectMany(x => x.Features.Select(y => y.Id))
                .Distinct()
                .Where(x => x != this.LicenseProductManager.TrialFeature.Id);

            features.AddRange(items);

            return features.Distinct().ToList();
        }

        private IEnumerable<LicenseFeature> GetRequestedFeatures(LicenseFeature licenseFeature)
        {
            // Copies the required list so the field itself is not modified, then appends the
            // requested feature unless one with the same ID is already there.
            var license = this._requiredFeatures.ToList();
            if (this._requiredFeatures.All(x => x.Id != licenseFeature.Id))
            {
                license.Add(licenseFeature);
            }

            return license;
        }

        /// <summary>
        /// Follows the dispose pattern; repeated calls do nothing after the first.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(Boolean disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Products are logged out before the Sentinel manager is disposed, because the
                // product manager was built on it. Both calls are null-conditional because a
                // failed initialization leaves LicenseProductManager unset.
                this.LicenseProductManager?.LogoutAllLoggedInProducts();
                this.LicenseManager?.Dispose();
            }

            _disposed = true;
        }
    }
}
