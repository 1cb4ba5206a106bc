/*
 * Puts the HASP licensing API behind ILicenseManager. It asks the licence manager for hasp_info
 * XML describing hosts, keys, products and features, reads that XML into an XmlHaspInfo tree, and
 * narrows the tree with filters that change it in place. It then opens one Hasp session for each
 * feature of the product it chose. Successful sessions go into _loggedInFeatures, keyed by
 * (product id, feature id). LoginFeature also records the whole product in _loggedInProducts, and
 * validation, logout and disposal later read and change both collections. Several entry points
 * first refresh the remote-access setting, which decides whether scopes are limited to the licence
 * manager at 127.0.0.1.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Aladdin.HASP;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.I18n;
using Velnonor.Licensing.Sentinel.Diagnostics;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Sentinel.Infrastructure;
using Velnonor.Licensing.Sentinel.Model;
using HostInfo = Velnonor.Licensing.Core.HostInfo;

#endregion

namespace Velnonor.Licensing.Sentinel
{
    /// <summary>
    /// Instance state is changed without locking, except for the one map write in
    /// AddNewLoggedInFeaturesToInternalMap. Callers that share an instance across threads have to
    /// coordinate access themselves.
    /// </summary>
    public class SentinelLicenseManager : ILicenseManager, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares this one lock. It guards only the write into
        /// _loggedInFeatures in AddNewLoggedInFeaturesToInternalMap; other reads and removals on
        /// the map take no lock.
        /// </summary>
        private static readonly object _sync = new object();
        private readonly SentinelManagerInitializationArgs _initializationArgs;
        /// <summary>
        /// Open sessions keyed by (product id, feature id). ForceLogin stores product id 0.
        /// GetSimilarKey treats a 0 product id in the searched key as matching any product, so a
        /// feature can be found with or without knowing its product.
        /// </summary>
        private readonly Dictionary<Tuple<int, int>, Hasp> _loggedInFeatures;
        /// <summary>
        /// Whole-product login results, added only by LoginFeature. ValidateFeature,
        /// FindProductToLogIn, FindHostKeys and GetLoggedInProducts read this list;
        /// LogoutInternalProduct and LogoutAll remove from it.
        /// </summary>
        private readonly List<InternalLoginResult> _loggedInProducts;
        private bool _allowAccessToRemoteLicenses;
        /// <summary>
        /// A new GUID per instance. It stays null when the access read fails, because the GUID is
        /// only read after that read succeeds.
        /// </summary>
        private readonly string _localServerGuid;
        private readonly Core.AdminApiResponse<bool> _getAccessConfigApiResponse;
        private readonly Core.AdminApiResponse<string> _getInternalLocalServerGuidApiResponse;
        private readonly IProductDiscoverer _productDiscoverer;
        /// <summary>
        /// Admin API access, used only by the server-address methods.
        /// </summary>
        private readonly Managers.SentinelConfigurationManager _configurationManager = new Managers.SentinelConfigurationManager();

        /// <summary>
        /// Raised only through Invalidate, via OnLicenseContextChanged.
        /// </summary>
        public event EventHandler LicenseContextChanged;

        /// <summary>
        /// Reads the access configuration first, then the local server GUID. The first non-Ok
        /// status becomes InitializationError and leaves IsInitialized false. As written, both
        /// helpers report Ok, so construction succeeds with remote access allowed.
        /// </summary>
        public SentinelLicenseManager(SentinelManagerInitializationArgs initializationArgs)
        {
            if (initializationArgs == null)
            {
                throw new ArgumentNullException(nameof(initializationArgs));
            }

            _productDiscoverer = new Infrastructure.ProductDiscoverer();

            _loggedInFeatures = new Dictionary<Tuple<int, int>, Hasp>();
            _loggedInProducts = new List<InternalLoginResult>();

            _initializationArgs = initializationArgs;

            _getAccessConfigApiResponse = GetAccessConfiguration();
            if (_getAccessConfigApiResponse.Status == AdminApiStatus.StatusOk)
            {
                _allowAccessToRemoteLicenses = _getAccessConfigApiResponse.Data;
                _getInternalLocalServerGuidApiResponse = GetInternalLocalServerGuid();
                if (_getInternalLocalServerGuidApiResponse.Status == AdminApiStatus.StatusOk)
                {
                    _localServerGuid = _getInternalLocalServerGuidApiResponse.Data;
                    IsInitialized = true;
                }
                else
                {
                    InitializationError = _getInternalLocalServerGuidApiResponse.Status;
                    IsInitialized = false;
                }
            }
            else
            {
                InitializationError = _getAccessConfigApiResponse.Status;
                IsInitialized = false;
            }
        }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Keeps its default value when initialization succeeds; it only means something when
        /// IsInitialized is false.
        /// </summary>
        public AdminApiStatus InitializationError { get; private set; }

        public string GetLocalServerGuid()
        {
            return _localServerGuid;
        }

        /// <summary>
        /// The licence manager's server addresses, read through the Admin API; a refused read gives
        /// an empty list and the Admin API's status.
        /// </summary>
        public Core.AdminApiResponse<List<string>> GetServerAddresses()
        {
            // A null configuration, or a null address list, yields an empty list rather than null.
            // The configuration status is cast straight onto AdminApiStatus.
            var configuration = _configurationManager.GetConfiguration();
            var response = new Core.AdminApiResponse<List<string>>
            {
                Data = configuration.Data?.ServerAddresses?.ToList() ?? new List<string>(),
                Status = (AdminApiStatus)configuration.Status
            };
            TraceUtil.TraceIt($"Get Server Addresses result [{response.Status}]");

            return response;
        }

        /// <summary>
        /// Changes the licence manager's server addresses through the Admin API: with clearFirst
        /// the items replace the list, otherwise each is added to it, up to the first refusal.
        /// </summary>
        public Core.AdminApiResponse<bool> AddServerAddresses(List<string> items, bool clearFirst = false)
        {
            // Starts at Ok, so an empty items list without clearFirst reports success without
            // touching the configuration.
            var status = AdminApiStatus.StatusOk;
            if (clearFirst)
            {
                // Replaces the whole list in one call; its status is the only one reported.
                status = (AdminApiStatus)_configurationManager.SetServerAddresses(items).Status;
            }
            else
            {
                // Stops at the first refused address. With a, b and c where b is refused, a stays
                // added, c is never tried, and b's status is returned.
                foreach (var item in items)
                {
                    status = (AdminApiStatus)_configurationManager.AddServerAddress(item).Status;
                    if (status != AdminApiStatus.StatusOk) break;
                }
            }
            TraceUtil.TraceIt($"Add Server Addresses [{string.Join(", ", items)}] - Clear First [{clearFirst}] - Result [{status}]");

            var response = new Core.AdminApiResponse<bool>
            {
                Data = status == AdminApiStatus.StatusOk,
                Status = status
            };

            return response;
        }

        public string GetTrialProductName()
        {
            // Queries only the trial feature id, on the local licence manager only.
            List<int> featureList = new List<int> { _initializationArgs.TrialRange.Id };
            string features = FindFeatures(featureList, true);
            XmlHaspInfo haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(features);
            // Keeps unlocked, usable trial or temporary features that have not started. The first
            // remaining product's name is returned, or an empty string when nothing is left.
            haspInfo.ApplyFilterToFeatures(FeatureIsUnlockedNotStartedPredicate);
            haspInfo.CleanEmptyHosts();
            return GetProductNameFromHaspInfo(haspInfo);
        }

        public bool StartTrialProductByFeature(int featureId)
        {
            // A zero id stands for the configured trial feature id.
            if (featureId == default(int))
            {
                featureId = _initializationArgs.TrialRange.Id;
            }

            // The raw XML is kept so it can be parsed twice. The filters change the deserialized
            // tree in place, and the second pass needs features that the first pass removed.
            var haspInfoUnfiltered = FindFeatures(true);
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(haspInfoUnfiltered);
            // First pass: keep only features the helper matches for this id, whatever their trial
            // state.
            var productFilter = new FeatureFilterHelper(new LicenseFeature(featureId));
            haspInfo.ApplyFilterToFeatures(productFilter.FeatureIsFeatureToFind);
            haspInfo.CleanEmptyHosts();
            // Takes the first product of the first key on the first host that still holds the
            // feature. Its name selects the product in the second pass.
            var featureHasp = GetTrialProductName(haspInfo);
            if (string.IsNullOrEmpty(featureHasp))
            {
                return false;
            }

            // Second pass: from a fresh copy, keep only unlocked, usable, not-started trial or
            // temporary features, then only that product.
            haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(haspInfoUnfiltered);
            haspInfo.ApplyFilterToFeatures(FeatureIsUnlockedNotStartedPredicate);
            haspInfo.CleanEmptyHosts();
            KeepOnlyOneProduct(haspInfo, featureHasp);
            // KeepOnlyOneProduct drops products but not the keys or hosts they leave empty, so
            // this second clean-up is needed before Login.
            haspInfo.CleanEmptyHosts();
            // forceLogin makes Login open sessions for not-started features instead of recording
            // them as InvalidNotStarted. The login result is neither checked nor stored, so true
            // only means that a product holding the feature was found.
            Login(haspInfo, true);
            return true;
        }

        public bool StartTrialProduct(string trialProductName)
        {
            // Same steps as the second pass of StartTrialProductByFeature, choosing the product by
            // a case-insensitive name. It returns true whether or not a product matched or the
            // login worked.
            var features = FindFeatures(true);
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(features);
            haspInfo.ApplyFilterToFeatures(FeatureIsUnlockedNotStartedPredicate);
            haspInfo.CleanEmptyHosts();
            KeepOnlyOneProduct(haspInfo, trialProductName);
            haspInfo.CleanEmptyHosts();
            Login(haspInfo, true);
            return true;
        }

        public bool IsTrialProductStarted(string trialProductName)
        {
            var features = FindFeatures(true);
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(features);
            // Started means unlocked and usable, trial or temporary, with a numeric time start.
            haspInfo.ApplyFilterToFeatures(FeatureIsUnlockedAndStartedPredicate);
            haspInfo.CleanEmptyHosts();
            // The name lookup uses the dictionary's default comparer, so it is case-sensitive,
            // unlike the name match in StartTrialProduct.
            return GetProductsFromHaspInfo(haspInfo).Keys.Contains(trialProductName);
        }

        public Dictionary<string, TemporaryFeatureInfo> GetProductsAvailableToStartTrial(LicenseFeature feature)
        {
            var features = FindFeatures(true);
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(features);
            // Filters run in sequence: unlocked and not started, then usable, then matching the
            // given feature. Each step removes features from the same tree.
            haspInfo.ApplyFilterToFeatures(FeatureIsUnlockedNotStartedPredicate);
            haspInfo.ApplyFilterToFeatures(FeatureIsUsablePredicate);
            haspInfo.CleanEmptyHosts();
            var productFilter = new FeatureFilterHelper(feature);
            haspInfo.ApplyFilterToFeatures(productFilter.FeatureIsFeatureToFind);
            haspInfo.CleanEmptyHosts();
            // Each remaining product name maps to trial details computed as if the trial started
            // now. Products that share a name keep the last one found.
            return GetProductsFromHaspInfo(haspInfo);
        }

        public List<LicenseProduct> GetProductsFromTrialInfo(LicenseFeature feature)
        {
            // Reads every host and asks the discoverer twice over the same XML, first with false
            // and then with true as its last flag.
            var haspInfoStarted = FindFeatures(false);
            var runningProducts = _productDiscoverer.GetProductsFromContext(feature, haspInfoStarted, false);
            var runningExpiredProducts = _productDiscoverer.GetProductsFromContext(feature, haspInfoStarted, true);
            // The first list is extended in place, so its products come first, followed by those
            // from the second call.
            runningProducts.AddRange(runningExpiredProducts);
            return runningProducts;
        }

        public List<LicenseProduct> GetProductsContainingFeatures(List<LicenseFeature> features)
        {
            var haspInfoNotStarted = FindFeatures(false);
            // Reads every host. Only products that ProductFilterHelper accepts for the given
            // features are kept, one LicenseProduct per product name, and a later name replaces an
            // earlier one.
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(haspInfoNotStarted);
            haspInfo.CleanEmptyHosts();
            var productFilter = new ProductFilterHelper(features);
            haspInfo.ApplyFilterToProducts(productFilter.ProductContainsOneFeatureInRange);
            haspInfo.CleanEmptyHosts();
            return GetProductListFromHaspInfo(haspInfo);
        }

        /// <summary>
        /// Tries to reuse a working session first. Otherwise it looks for a product to log in,
        /// possibly swapping an already logged-in product for one that holds both the old and the
        /// new features. The first product whose features all log in Valid is recorded in both
        /// _loggedInProducts and _loggedInFeatures. Otherwise the failure status comes from the
        /// last attempt.
        /// </summary>
        public LoginResult LoginFeature(LicenseFeature feature)
        {
            //Check if admin can access to remote licenses
            var readConfigCode = GetAccessConfiguration();
            if (readConfigCode.Status == AdminApiStatus.StatusOk)
            {
                _allowAccessToRemoteLicenses = readConfigCode.Data;
            }
            else
            {
                // A failed configuration read throws instead of returning a LoginResult, so
                // callers must be ready for InvalidOperationException.
                throw new InvalidOperationException(GetSentinelAccessCodeMessage(readConfigCode.Status));
            }

            TraceUtil.TraceIt($"Login Feature [{feature?.Id}]");
            // Only products in _loggedInProducts are checked here. Features logged in through
            // LoginFeatures or Login(products) are not found by this step.
            var validationResult = ValidateFeature(feature);
            TraceUtil.TraceIt($"Login Feature - Validation result [{validationResult}]");
            if (validationResult.LicenseStatus == LicenseStatus.Valid)
            {
                return validationResult;
            }
            var features = new List<LicenseFeature> {feature};
            // The scope covers all hosts when remote access is allowed, otherwise only the local
            // licence manager.
            var availableFeatures = FindFeatures(!_allowAccessToRemoteLicenses);
            var haspInfos = FindProductToLogIn(features, availableFeatures, out var oldProduct);
            // When a combined product was found, the old product's sessions are disposed and it
            // leaves _loggedInProducts before the combined product is logged in.
            if (oldProduct != null)
            {
                LogoutInternalProduct(oldProduct);
            }

            InternalLoginResult loginResult = null;
            foreach (var haspInfo in haspInfos)
            {
                // Login returns null when the discoverer finds no product in this info;
                // InternalLoginResultIsValid treats that as a failed attempt.
                loginResult = Login(haspInfo);
                if (InternalLoginResultIsValid(loginResult))
                {
                    // Points the requested feature at the id that was actually logged in, which
                    // matters when the feature was requested as a range.
                    SyncFeatureId(feature, loginResult);
                    // Only the newly requested feature is recorded as required. FindProductToLogIn
                    // later combines this list with new requests.
                    loginResult.RequiredFeatures = features.ToList();
                    _loggedInProducts.Add(loginResult);
                    AddNewLoggedInFeaturesToInternalMap(loginResult.LoggedInFeatures);
                    HostInfo hostInfo = GetHostInfoFromLoginResult(loginResult);
                    return new LoginResult(true, null, LicenseStatus.Valid, hostInfo, string.Empty,
                        GetLicenseInfoFromLoginResult(loginResult), default(int), GetLicenseType(loginResult.Product),
                        GetExpirationDate(loginResult.Product));
                }
            }
            // loginResult is the last attempt, or null when there were no candidates;
            // StatusFromInternalLoginResult turns null into InvalidNoLicense. The 1900-01-01 date
            // is the same one GetExpirationDate gives when there is no licence type.
            return new LoginResult(false, null, StatusFromInternalLoginResult(loginResult), null,
                "No products with the requested features", GetLicenseInfoFromLoginResult(loginResult), default(int),
                LicenseType.None, new DateTime(1900, 1, 1));
        }

        /// <summary>
        /// Unlike LoginFeature, a success here goes into _loggedInFeatures only, not into
        /// _loggedInProducts. The product id in every result stays 0.
        /// </summary>
        public LoginResult LoginFeatures(IEnumerable<LicenseFeature> features)
        {
            //Check if admin can access to remote licenses
            var readConfigCode = GetAccessConfiguration();
            if (readConfigCode.Status == AdminApiStatus.StatusOk)
            {
                _allowAccessToRemoteLicenses = readConfigCode.Data;
            }
            else
            {
                throw new InvalidOperationException(GetSentinelAccessCodeMessage(readConfigCode.Status));
            }

            TraceUtil.TraceIt("Login Features List");
            var validationResult = ValidateFeatures(features);
            TraceUtil.TraceIt($"Login Feature - Validation Result [{validationResult}]");
            var productId = default(int);
            // When every feature already has a working session, the result carries
            // ValidateFeatures' LicenseType.None and its 1999-01-01 date, not the product's
            // values.
            if (validationResult.LicenseStatus == LicenseStatus.Valid)
            {
                return new LoginResult(true, null, LicenseStatus.Valid, null, string.Empty, null, productId,
                    validationResult.LicenseType, validationResult.ExpirationDate);
            }
            // Rewrites range features to ids found on usable keys; the scope below is then built
            // from the features' Id values.
            UpdateFeatureRanges(features, !_allowAccessToRemoteLicenses);
            InternalLoginResult loginResult;
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(FindFeatures(features.Select(x => x.Id), !_allowAccessToRemoteLicenses));
            // AllProduct mode logs in every feature of the single smallest product that holds all
            // requested features. Otherwise each candidate scope is tried with just the requested
            // feature ids.
            if (_initializationArgs.FeatureOccupationStrategy == FeatureOccupationStrategy.AllProduct)
            {
                ReduceToSingleProduct(haspInfo, features);
                // ReduceToSingleProduct removes hosts left without a matching product, so no hosts
                // means no product holds all requested features.
                if (haspInfo.Hosts.Count <= 0)
                {
                    return new LoginResult(false, null, LicenseStatus.InvalidNoLicense, null,
                        "No products with the requested features", null, productId, LicenseType.None,
                        new DateTime(1900, 1, 1));
                }
                loginResult = Login(haspInfo);
            }
            else
            {
                // The discoverer orders the candidate infos and turns them into product scopes;
                // LoginSimpleMode stops at the first scope where every requested feature logs in.
                var haspInfosInOrder = _productDiscoverer.GetHaspInfosInOrder(features, haspInfo);
                var scopes = _productDiscoverer.GetProductScopes(features, haspInfosInOrder);
                loginResult = LoginSimpleMode(scopes, features);
            }

            // A partly failed login has already logged out its open sessions inside Login or
            // LoginSimpleModeAux, so nothing is stored on failure.
            if (InternalLoginResultIsValid(loginResult))
            {
                loginResult.RequiredFeatures = features.ToList();
                AddNewLoggedInFeaturesToInternalMap(loginResult.LoggedInFeatures);
                HostInfo hostInfo = GetHostInfoFromLoginResult(loginResult);
                return new LoginResult(true, null, LicenseStatus.Valid, hostInfo, string.Empty, null,
                    productId, GetLicenseType(loginResult.Product), GetExpirationDate(loginResult.Product));
            }
            return new LoginResult(false, null, LicenseStatus.InvalidNoLicense, null,
                "No products with the requested features", null, productId, LicenseType.None,
                new DateTime(1900, 1, 1));
        }

        /// <summary>
        /// Checks, for each feature, the first session stored under its feature id, testing it with
        /// a one-byte read. A feature with no session fails at once, without logging anything out.
        /// An empty feature list is reported as valid.
        /// </summary>
        public LoginResult ValidateFeatures(IEnumerable<LicenseFeature> features)
        {
            var featureListIsInvalid = false;
            TraceUtil.TraceIt("Validate Features");
            foreach (var feature in features)
            {
                TraceUtil.TraceIt($"Validate Feature - Feature ID [{feature.Id}]");
                var key = GetKeyContainingFeature(feature.Id);
                if (key == null)
                {
                    TraceUtil.TraceIt($"Validate Feature - Feature ID [{feature.Id}] Not Logged In");
                    return new LoginResult(false, null, LicenseStatus.InvalidNoLicense, null, LicenseType.None,
                        new DateTime(1900, 1, 1));
                }
                var loginContext = _loggedInFeatures[key];
                var sessionStatus = GetSessionStatus(loginContext);
                TraceUtil.TraceIt($"Validate Feature - Feature ID [{feature.Id}] - Session Status [{sessionStatus}]");
                // The first session that fails the read ends the loop; features after it are not
                // checked.
                if (IsPositiveLoginResult(sessionStatus)) continue;
                featureListIsInvalid = true;
                break;
            }
            if (featureListIsInvalid)
            {
                // Removes and disposes the sessions of all requested features, including those
                // that passed the check.
                LogoutAllFeatures(features);
                return new LoginResult(false, null, LicenseStatus.InvalidNoLicense, null, LicenseType.None,
                    new DateTime(1900, 1, 1));
            }
            TraceUtil.TraceIt("Validate Feature - All Fatures Valid");
            // Success carries LicenseType.None and the fixed 1999-01-01 date, which LoginFeatures
            // passes on unchanged.
            return new LoginResult(true, null, LicenseStatus.Valid, null, LicenseType.None,
                new DateTime(1999, 1, 1));
        }

        public bool IsFeatureLoggedIn(LicenseFeature feature)
        {
            // Looks at the first session stored for this feature id under any product; false when
            // there is none.
            var key = GetKeyContainingFeature(feature.Id);
            return key != null && _loggedInFeatures[key].IsLoggedIn();
        }

        public LoggedInResult IsProductLoggedIn(LicenseProduct product,
            List<LoginLicenseResult> loggedInProducts)
        {
            var productKeyToFind = new List<LicenseProduct> {product};
            // The product list does not narrow this query: FindFeatures(products) asks for every
            // feature, on all hosts when remote access is allowed.
            var haspInfoForProduct = FindFeatures(productKeyToFind);
            if (string.IsNullOrEmpty(haspInfoForProduct))
            {
                TraceUtil.TraceIt("IsLoggedIn product - HaspInfo IsNullOrEmpty");
                return new LoggedInResult(LoginState.NotLoggedIn, new List<int>(), new List<int>());
            }
            XmlHaspInfo haspInfoForProductRunning = null;
            haspInfoForProductRunning = XmlUtil.Deserialize<XmlHaspInfo>(haspInfoForProduct);
            // The discoverer picks which product's features are counted. When it finds no product,
            // the answer is NotLoggedIn.
            ProductScopeResult productScopeResult = _productDiscoverer.GetProductScope(haspInfoForProductRunning);
            if (productScopeResult.Product == null)
            {
                return new LoggedInResult(LoginState.NotLoggedIn, new List<int>(), new List<int>());
            }

            var totalFeatures = productScopeResult.Product.Features.Count;
            var loggedInFeaturesCount = 0;
            var loggedInFeatureIds = new List<int>();
            var notLoggedInFeatureIds = new List<int>();
            foreach (var feature in productScopeResult.Product.Features)
            {
                var featureId = feature.Id;
                var existingKey = new Tuple<int, int>(product.Id, featureId);
                // product.Id is used as given. A non-zero id only matches keys with that product
                // id, so sessions stored by ForceLogin under product id 0 are not found. A zero id
                // matches any product.
                var foundKey = GetSimilarKey(existingKey);
                try
                {
                    if (_loggedInFeatures[foundKey].IsLoggedIn())
                    {
                        loggedInFeaturesCount++;
                        loggedInFeatureIds.Add(foundKey.Item2);
                    }
                    else
                    {
                        notLoggedInFeatureIds.Add(foundKey.Item2);
                    }
                }
                catch
                {
                    notLoggedInFeatureIds.Add(featureId);
                }
            }
            var loginResult = LoginState.NotLoggedIn;
            // Equal counts include a product with no features (0 of 0), which reads as LoggedIn.
            // PartiallyLoggedIn needs at least one feature on each side, so a product with nothing
            // logged in stays NotLoggedIn.
            if (loggedInFeaturesCount == totalFeatures)
            {
                loginResult = LoginState.LoggedIn;
            }
            else
            {
                if (notLoggedInFeatureIds.Any() && loggedInFeatureIds.Any())
                {
                    loginResult = LoginState.PartiallyLoggedIn;
                }
            }
            return new LoggedInResult(loginResult, loggedInFeatureIds, notLoggedInFeatureIds);
        }

        /// <summary>
        /// Maps the requested products onto products found on the keys and tries them in the
        /// mapper's key order. The first product whose result reports a successful login is
        /// returned. Its sessions go into _loggedInFeatures only.
        /// </summary>
        public LoginResult Login(IEnumerable<LicenseProduct> products)
        {
            TraceUtil.TraceIt("Login products List");
            var statusList = new List<LicenseStatus>();
            // As in IsProductLoggedIn, the query covers every feature; the mapper below does the
            // matching to products.
            var availableFeatures = FindFeatures(products);
            if (string.IsNullOrEmpty(availableFeatures))
            {
                TraceUtil.TraceIt("Login products List - Null HaspInfo");
                return new LoginResult(false, null, LicenseStatus.InvalidNoLicense, null,
                    "Empty scope for defined products", null, 0, LicenseType.None, new DateTime(1900, 1, 1));
            }
            XmlHaspInfo unfiltered = null;
            // unfiltered starts as null and is filled through ref; each product's scope is then
            // looked up in that tree.
            var productsToLogIn = _productDiscoverer.GetMappedProducts(products, availableFeatures,
                _initializationArgs.TrialRange.Id, ref unfiltered);

            foreach (var productId in productsToLogIn.Keys)
            {
                // Single throws when the requested products hold none, or more than one, with this
                // id.
                var licenseProduct = products.Single(x => x.Id == productId);
                var loginResult = Login(licenseProduct, productsToLogIn[productId], unfiltered);

                if (loginResult != null && loginResult.IsSuccessfullyLoggedIn)
                {
                    AddNewLoggedInFeaturesToInternalMap(loginResult.LoggedInFeatures);
                    var hostInfo = GetHostInfoFromLoginResult(loginResult);
                    TraceUtil.TraceIt("Login products List - Valid products");
                    // The product id in the result comes from the key's product, not from
                    // licenseProduct.
                    return new LoginResult(true, licenseProduct, LicenseStatus.Valid, hostInfo,
                        string.Empty, null, productsToLogIn[productId].Id, GetLicenseType(loginResult.Product),
                        GetExpirationDate(loginResult.Product));
                }
                // A null result means the locked-state check refused the product, so it adds no
                // status.
                if (loginResult != null)
                {
                    statusList.AddRange(loginResult.FaultedFeatures.Select(x => x.Value.Status));
                }
            }
            TraceUtil.TraceIt("Login products List - Invalid Products");
            // The highest-priority status across all faulted features of all tried products
            // becomes the result.
            return new LoginResult(false, null, LicenseStatusPriority.GetHighestStatus(statusList), null,
                "No products with the requested features", null, 0, LicenseType.None, new DateTime(1900, 1, 1));
        }

        /// <summary>
        /// Logs the trial feature in on localhost and, on success, logs it straight out again. It
        /// returns false when a session for that feature is already stored or when the login fails.
        /// </summary>
        public bool StartTrial()
        {
            TraceUtil.TraceIt("Start Trial");
            var started = ForceLogin(_initializationArgs.TrialRange.Id);
            if (started)
            {
                // ForceLogout(int) searches with product id 0, so it finds the key that ForceLogin
                // just stored.
                ForceLogout(_initializationArgs.TrialRange.Id);
                TraceUtil.TraceIt("Trial started");
                return true;
            }
            TraceUtil.TraceIt("Trial NOT Started");
            return false;
        }

        public bool LogoutAll()
        {
            // This flag is true only when every logout succeeded. A key whose
            // logout fails stays in the map, but the product list is still cleared.
            var allLoggedOut = true;
            foreach (var key in _loggedInFeatures.Keys.ToList())
            {
                allLoggedOut &= ForceLogout(key);
            }
            // The product list is cleared even when some feature logouts failed.
            _loggedInProducts.Clear();
            return allLoggedOut;
        }

        public bool LogoutFeature(int featureId)
        {
            var allLoggedOut = true;
            // Every stored key with this feature id, under any product, is logged out and removed.
            // The result is true when no key matches.
            foreach (var key in _loggedInFeatures.Keys.Where(x => x.Item2 == featureId).ToList())
            {
                allLoggedOut &= ForceLogout(key);
            }
            return allLoggedOut;
        }

        public bool LogoutFeatures(IEnumerable<LicenseFeature> features)
        {
            foreach (var feature in features)
            {
                // Each LogoutFeature result is ignored; this method reports true.
                LogoutFeature(feature.Id);
            }
            return true;
        }

        /// <summary>
        /// Uses exact (product id, feature id) keys. Features stored by ForceLogin under product id
        /// 0 are only matched when product.Id is 0. A missing key makes the result false, but the
        /// remaining features are still logged out, because &amp;= evaluates every call.
        /// </summary>
        public bool Logout(LicenseProduct product)
        {
            var result = true;
            TraceUtil.TraceIt($"Logout Product [{product.Id}]");
            foreach (var feature in product.Features)
            {
                result &= ForceLogout(new Tuple<int, int>(product.Id, feature.Id));
                TraceUtil.TraceIt($"Logout Product [{product.Id}] - Feature ID [{feature.Id}] - Result [{result}]");
            }
            return result;
        }

        public bool ApplyTrial()
        {
            // With no trial content configured, the API is not called.
            if (string.IsNullOrEmpty(_initializationArgs.TrialContent))
            {
                return false;
            }

            var description = string.Empty;
            var status = Hasp.Update(_initializationArgs.TrialContent, ref description);
            TraceUtil.TraceIt($"Apply Trial result [{status}]");
            // An update that was already applied counts as success.
            return IsPositiveUpdateResult(status);
        }

        /// <summary>
        /// Applies a V2C to the local licence manager; an update already applied counts as no
        /// update.
        /// </summary>
        public IUpdateLicenseResult UpdateLicense(string licenseUpdateContent)
        {
            var acknowledge = string.Empty;
            var status = Hasp.Update(licenseUpdateContent, ref acknowledge);
            TraceUtil.TraceIt($"Update License result [{status}]");
            if (status == HaspStatus.StatusOk)
            {
                return new HaspOperationResult(LicenseUpdateResultStatus.UpdateApplied, acknowledge, string.Empty, status);
            }

            // Only the error case passes the status text as the error message, and it drops the
            // acknowledgement.
            return status == HaspStatus.UpdateAlreadyAdded
                ? new HaspOperationResult(LicenseUpdateResultStatus.NoUpdates, acknowledge, string.Empty, status)
                : new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, status.ToString(), status);
        }

        /// <summary>
        /// Rehosts the key to this machine's licence manager and applies the transfer V2C here.
        /// </summary>
        public IUpdateLicenseResult TransferHaspKey(string haspId)
        {
            // An empty host id makes GetHostId read the localhost licence manager's location XML,
            // which names this machine as the recipient.
            var transferInfo = GetTransferInfo(haspId, GetHostId(string.Empty), out var status);
            // A refused transfer gives no V2C to apply: its own status is the result.
            if (status != HaspStatus.StatusOk)
            {
                return new HaspOperationResult(LicenseUpdateResultStatus.Error, string.Empty, status.ToString(), status);
            }

            return UpdateLicense(transferInfo);
        }

        public List<HostInfo> GetTrialInfo()
        {
            return GetFeatureInfo(_initializationArgs.TrialRange.Id)
                .Where(x => x.Scope == HostScope.Local).ToList();
        }

        public TemporaryFeatureInfo GetTrialDetails(int trialFeatureId, int trialLength)
        {
            // Queries only this feature on the local licence manager; TrialDetailsProvider
            // computes the details against the current time.
            var haspInfo = FindFeatures(new List<int> { trialFeatureId }, true);
            TrialDetailsProvider helper = new TrialDetailsProvider();
            return helper.GetTrialDetails(haspInfo, trialFeatureId, trialLength, DateTime.Now);
        }

        /// <summary>
        /// Returns one HostInfo per key on each host reported for the feature, each listing that
        /// key's entries for exactly featureId. A key can appear with an empty list. A non-positive
        /// id returns an empty list after the access check.
        /// </summary>
        public List<HostInfo> GetFeatureInfo(int featureId)
        {
            //Check if admin can access to remote licenses
            var readConfigCode = GetAccessConfiguration();
            if (readConfigCode.Status == AdminApiStatus.StatusOk)
            {
                _allowAccessToRemoteLicenses = readConfigCode.Data;
            }
            else
            {
                throw new InvalidOperationException(GetSentinelAccessCodeMessage(readConfigCode.Status));
            }

            var result = new List<HostInfo>();
            TraceUtil.TraceIt($"Get Feature Info [{featureId}]");
            if (featureId <= 0) return result;
            // The scope covers all hosts when remote access is allowed; Deserialize yielding null
            // gives an empty list.
            var xmlInfo = XmlUtil.Deserialize<XmlHaspInfo>(FindFeatures(new List<int> {featureId}, !_allowAccessToRemoteLicenses));
            if (xmlInfo == null) return result;

            foreach (var host in xmlInfo.Hosts)
            {
                var scope = GetHostScope(host.IpAddress);
                foreach (var hostKey in host.HostKeys)
                {
                    var features = new List<FeatureInfo>();
                    foreach (var product in hostKey.Product)
                    {
                        foreach (var feature in product.Features)
                        {
                            if (feature.Id != featureId) continue;
                            // Feature details are computed against the current time, so repeated
                            // calls can differ in remaining time.
                            features.Add(ModelHelper.GetFeatureInfo(feature, DateTime.Now));
                        }
                    }

                    result.Add(new HostInfo(hostKey.Id, GetHostType(hostKey.Type), scope, features));
                }
            }

            return result;
        }

        /// <summary>
        /// Reads every host with an empty scope. The format, unlike FindFeatures, leaves out the
        /// feature name, VM and concurrency attributes. The status is only traced, so the caller
        /// gets whatever text the call left in features, which starts as an empty string.
        /// </summary>
        public string GetLicenseContext()
        {
            var features = string.Empty;
            // Get the complete list last information
            var status = Hasp.GetInfo("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope></haspscope>",
                   "<?xml version = \"1.0\" encoding=\"UTF-8\" ?><haspformat root = \"hasp_info\"><license_manager><attribute name = \"ip\"/><attribute name = \"hostname\"/><hasp><attribute name = \"id\"/><attribute name = \"type\"/><attribute name = \"configuration\"/><attribute name = \"key_model\"/><attribute name = \"rehost\"/><product><attribute name = \"id\"/><attribute name = \"name\"/><attribute name = \"detachable\"/><feature><attribute name = \"id\"/><attribute name = \"locked\"/><attribute name = \"expired\"/><attribute name = \"disabled\"/><attribute name = \"usable\"/><attribute name = \"license\"/><attribute name = \"detachable\"/></feature></product></hasp></license_manager></haspformat>",
                   _initializationArgs.VendorCode, ref features);
            TraceUtil.TraceIt($"Get LicenseContext - Status [{status}]");
            return features;
        }

        /// <summary>
        /// Asks the localhost licence manager for its host fingerprint; as with GetLicenseContext,
        /// a failure is only traced.
        /// </summary>
        public string GetFingerprint()
        {
            string fingerprint = string.Empty;
            var status = Hasp.GetInfo(
                "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>    <license_manager hostname=\"localhost\" /></haspscope>",
                "<haspformat format=\"host_fingerprint\"/>", _initializationArgs.VendorCode, ref fingerprint);
            TraceUtil.TraceIt($"Get fingerprint - Status [{status}]");
            return fingerprint;
        }

        public IEnumerable<string> GetAllHaspIds()
        {
            return GetAllLockedHaspKeys();
        }

        public IEnumerable<string> GetAllHostData()
        {
            // Order of the result: one C2V for each locked local key, then the fingerprint, then
            // the full licence context XML.
            var hostIds = GetAllLockedHaspKeys().Select(GetC2VContent).ToList();
            hostIds.Add(GetFingerprint());
            hostIds.Add(GetLicenseContext());

            return hostIds;
        }

        /// <summary>
        /// Returns the C2V of the local SL keys for the listed features when there is one.
        /// Otherwise it returns the fingerprint, unless includePortLock is set, in which case the
        /// empty or null C2V text comes back.
        /// </summary>
        public string GetHostData(IEnumerable<int> features, bool includePortLock)
        {
            string hostId;
            hostId = GetActivationC2VContent(features);
            if (!string.IsNullOrEmpty(hostId))
            {
                return hostId;
            }

            if (string.IsNullOrEmpty(hostId) && !includePortLock)
            {
                return GetFingerprint();
            }

            return hostId;
        }

        /// <summary>
        /// Same fallback as the feature overload, but the C2V covers keys of the given type,
        /// narrowed to haspID when one is given.
        /// </summary>
        public string GetHostData(string haspID, string type, bool includePortLock)
        {
            string hostId;
            hostId = GetActivationC2VContentForHaspId(haspID, type);
            if (!string.IsNullOrEmpty(hostId))
            {
                return hostId;
            }

            if (string.IsNullOrEmpty(hostId) && !includePortLock)
            {
                return GetFingerprint();
            }

            return hostId;
        }

        /// <summary>
        /// Returns the SL-key C2V for this feature, or for all local SL keys when featureId is not
        /// positive. There is no fingerprint fallback.
        /// </summary>
        public string GetHostData(int featureId, bool includePortLock)
        {
            return GetActivationC2VContent(featureId);
        }

        /// <summary>
        /// Returns the C2V of the first local key that holds a locked feature; with includePortLock
        /// false, HASP-HL keys are passed over. Empty when no key qualifies.
        /// </summary>
        public string GetLockedHostData(bool includePortLock)
        {
            return GetLockedHaspKey(includePortLock);
        }

        public IEnumerable<Tuple<LicenseProduct, HostInfo>> GetLoggedInProducts()
        {
            // Built from _loggedInProducts only, so sessions from LoginFeatures, Login(products)
            // or ForceLogin don't appear. ToList copies the result, so later logins don't change
            // it.
            return _loggedInProducts.Select(loggedInProduct => new Tuple<LicenseProduct, HostInfo>(ProductDiscovererHelper.GetLicenseProductFromXmlProduct(loggedInProduct.Product), GetHostInfoFromXmlHostKey(loggedInProduct.HostKey))).ToList();
        }

        public List<RehostableKey> GetRehostableKeys()
        {
            // Queries all hosts and keeps only rehostable keys on hosts whose IP is not 127.0.0.1.
            var haspInfoNotStarted = FindFeatures(false);
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(haspInfoNotStarted);
            return GetRehostableKeysFromInfo(haspInfo);
        }

        public List<RehostableKey> GetRehostableKeys(string filter)
        {
            // Keeps keys whose IP address or host name equals filter, ignoring case. A null filter
            // matches only null values.
            return GetRehostableKeys()
                .Where(
                    x =>
                        string.Compare(x.IpAddress, filter, StringComparison.InvariantCultureIgnoreCase) == 0 ||
                        string.Compare(x.HostName, filter, StringComparison.InvariantCultureIgnoreCase) == 0)
                .ToList();
        }

        public void Invalidate()
        {
            // Only raises LicenseContextChanged; no stored session or product is cleared.
            OnLicenseContextChanged();
        }

        public string FindFeatures(IEnumerable<LicenseProduct> products)
        {
            //Check if admin can access to remote licenses
            var readConfigCode = GetAccessConfiguration();
            if (readConfigCode.Status == AdminApiStatus.StatusOk)
            {
                _allowAccessToRemoteLicenses = readConfigCode.Data;
            }
            else
            {
                throw new InvalidOperationException(GetSentinelAccessCodeMessage(readConfigCode.Status));
            }
            // The products are not used to build the scope: after refreshing the access setting,
            // this queries every feature.
            return FindFeatures(Enumerable.Empty<int>(), !_allowAccessToRemoteLicenses);
        }

        public string FindFeatures(IEnumerable<int> features, bool onlyLocal)
        {
            var featureList = new StringBuilder();

            if (onlyLocal) featureList.AppendFormat("<license_manager ip =\"127.0.0.1\">");

            foreach (var feature in features) featureList.AppendFormat("<feature id=\"{0}\" />", feature);

            if (onlyLocal) featureList.AppendFormat("</license_manager>");

            var scope = $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>{featureList}</haspscope>";
            string info = null;
            var status = Hasp.GetInfo(scope,
                "<?xml version = \"1.0\" encoding=\"UTF-8\" ?><haspformat root = \"hasp_info\"><license_manager><attribute name = \"ip\"/><attribute name = \"hostname\"/><hasp><attribute name = \"id\"/><attribute name = \"type\"/><attribute name = \"configuration\"/><attribute name = \"key_model\"/><attribute name = \"rehost\"/><product><attribute name = \"id\"/><attribute name = \"name\"/><attribute name = \"detachable\"/><feature><attribute name = \"id\"/><attribute name = \"name\"/><attribute name = \"locked\"/><attribute name = \"expired\"/><attribute name = \"disabled\"/><attribute name = \"usable\"/><attribute name = \"license\"/><attribute name = \"detachable\"/><attribute name = \"vmenabled\"/><attribute name = \"concurrency\"/></feature></product></hasp></license_manager></haspformat>",
                _initializationArgs.VendorCode, ref info);
            // The status is only traced; the caller gets whatever the call put in info, which
            // starts as null.
            TraceUtil.TraceIt($"Find Features - Status [{status}]");
            return info;
        }

        /// <summary>
        /// Same query with an explicit vendor code, for callers without an instance.
        /// </summary>
        public static string FindFeatures(IEnumerable<int> features, bool onlyLocal, string vendorCode)
        {
            var featureList = new StringBuilder();

            if (onlyLocal) featureList.AppendFormat("<license_manager ip =\"127.0.0.1\">");

            foreach (var feature in features) featureList.AppendFormat("<feature id=\"{0}\" />", feature);

            if (onlyLocal) featureList.AppendFormat("</license_manager>");

            var scope = $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>{featureList}</haspscope>";
            string info = null;
            var status = Hasp.GetInfo(scope,
                "<?xml version = \"1.0\" encoding=\"UTF-8\" ?><haspformat root = \"hasp_info\"><license_manager><attribute name = \"ip\"/><attribute name = \"hostname\"/><hasp><attribute name = \"id\"/><attribute name = \"type\"/><attribute name = \"configuration\"/><attribute name = \"key_model\"/><attribute name = \"rehost\"/><product><attribute name = \"id\"/><attribute name = \"name\"/><attribute name = \"detachable\"/><feature><attribute name = \"id\"/><attribute name = \"name\"/><attribute name = \"locked\"/><attribute name = \"expired\"/><attribute name = \"disabled\"/><attribute name = \"usable\"/><attribute name = \"license\"/><attribute name = \"detachable\"/><attribute name = \"vmenabled\"/><attribute name = \"concurrency\"/></feature></product></hasp></license_manager></haspformat>",
                vendorCode, ref info);
            TraceUtil.TraceIt($"Find Features - Status [{status}]");
            return info;
        }

        public static string GetSentinelAccessCodeMessage(AdminApiStatus statusCode)
        {
            // The message used by every InvalidOperationException thrown when the access
            // configuration can't be read.
            return $"The licensing facade could not connect to the license manager. HASP driver code: {statusCode}";
        }

        /// <summary>
        /// Each call yields a new random GUID with Ok status, so every instance gets its own local
        /// server GUID.
        /// </summary>
        private Core.AdminApiResponse<string> GetInternalLocalServerGuid()
        {
            return new Core.AdminApiResponse<string>
            {
                Data = Guid.NewGuid().ToString(),
                Status = AdminApiStatus.StatusOk
            };
        }

        /// <summary>
        /// As written, reports Ok with remote access allowed, and traces that result and the
        /// elapsed seconds.
        /// </summary>
        private Core.AdminApiResponse<bool> GetAccessConfiguration()
        {
            var time = DateTime.Now;
            var adminApiResponse = new Core.AdminApiResponse<bool>
            {
                Data = true,
                Status = AdminApiStatus.StatusOk
            };
            TraceUtil.TraceIt($"Can access to remote [{adminApiResponse}]");
            var time2 = DateTime.Now;
            TraceUtil.TraceIt("Elapsed: {0}", (time2 - time).TotalSeconds);
            return adminApiResponse;
        }

        /// <summary>
        /// Walks the first host, first key and first product; an empty level gives an empty string.
        /// </summary>
        private string GetProductNameFromHaspInfo(XmlHaspInfo haspInfo)
        {
            var result = string.Empty;
            if (haspInfo.Hosts.Count == 0) return result;

            var host = haspInfo.Hosts[0];
            if (host.HostKeys.Count == 0) return result;

            var hostKey = host.HostKeys[0];
            return hostKey.Product.Count == 0 ? result : hostKey.Product[0].Name;
        }

        private string GetTrialProductName(XmlHaspInfo haspInfo)
        {
            // The same walk as GetProductNameFromHaspInfo, written with null-conditional
            // operators; an empty string when any level is empty.
            return haspInfo.Hosts.FirstOrDefault()?.HostKeys.FirstOrDefault()?.Product.FirstOrDefault()?.Name ?? string.Empty;
        }

        private Dictionary<string, TemporaryFeatureInfo> GetProductsFromHaspInfo(XmlHaspInfo haspInfo)
        {
            var result = new Dictionary<string, TemporaryFeatureInfo>();
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        // A later product with the same name replaces the earlier one.
                        result[product.Name] = GetTemporaryInfoFromProduct(product);
                    }
                }
            }

            return result;
        }

        private List<LicenseProduct> GetProductListFromHaspInfo(XmlHaspInfo haspInfo)
        {
            var result = new Dictionary<string, LicenseProduct>();
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        // Keyed by name as well, so the returned list holds one product per name,
                        // the last one found.
                        result[product.Name] = ProductDiscovererHelper.GetLicenseProductFromXmlProduct(product);
                    }
                }
            }
            return result.Values.ToList();
        }

        private TemporaryFeatureInfo GetTemporaryInfoFromProduct(XmlProduct product, bool simulateStart = false)
        {
            // Uses the product's first feature only; a product without features throws.
            var result = ModelHelper.GetTemporaryFeatureInfo(product.Features[0], DateTime.Now);
            SimulateStart(result);
            return result;
        }

        /// <summary>
        /// Treats the trial as starting one second ago. For TotalDays 30, FinishDate is that start
        /// plus 30 days and DaysLeft is 30.
        /// </summary>
        private void SimulateStart(TemporaryFeatureInfo result)
        {
            result.StartDate = DateTime.Now.AddSeconds(-1);
            result.FinishDate = result.StartDate.AddDays(result.TotalDays);
            result.DaysLeft = result.TotalDays;
        }

        /// <summary>
        /// Polls while every feature of the product still reports the time start "uninitialized",
        /// refreshing the product once a second. count starts at 1 and the loop runs only while it
        /// is below 20, so there are at most 19 refreshes, about 19 seconds.
        /// </summary>
        private void WaitForInitializationAndRefreshLoginResult(InternalLoginResult internalLoginResult)
        {
            var count = 1;
            while (internalLoginResult.Product.Features.All(f => f.TimeStart.Equals("uninitialized")) && count < 20)
            {
                System.Threading.Thread.Sleep(1000);
                var haspInfoStarted = FindFeatures(!_allowAccessToRemoteLicenses);
                var haspInfos = FindHostKeys(haspInfoStarted);
                // Takes the first product of the first key whose id matches a key in
                // _loggedInProducts; First throws when there is no match.
                internalLoginResult.Product = haspInfos.First().Product.First();
                count++;
            }
            TraceUtil.TraceIt($"Initialization went up to attempt no. {count}.");
        }

        private FeatureInfo GetLicenseInfoFromLoginResult(InternalLoginResult internalLoginResult)
        {
            // A null result, no product, or no features gives a zero FeatureInfo with
            // LicenseType.None and 1900-01-01. Otherwise the info is built from the first feature
            // and tagged with the product name.
            if (internalLoginResult == null || internalLoginResult.Product == null ||
                internalLoginResult.Product.Features == null ||
                internalLoginResult.Product.Features.Count == 0)
            {
                return new FeatureInfo(0, LicenseType.None, LicenseState.None,
                    new DateTime(1900, 1, 1),
                    false);
            }
            var featureInfo = ModelHelper.GetFeatureInfo(internalLoginResult.Product.Features[0], DateTime.Now);
            featureInfo.ProductName = internalLoginResult.Product.Name;
            return featureInfo;
        }

        /// <summary>
        /// Returns the worst status among the logged-in features, ranked by position in the list:
        /// Valid 0, InvalidNoLicense 2, Invalid 4, InvalidExpired 5, InvalidNotStarted 6. IndexOf
        /// finds the first copy of a repeated status. A status not in the list gives -1, which
        /// never beats the starting 0. Example: Valid plus InvalidExpired gives index 5, so
        /// InvalidExpired.
        /// </summary>
        private static LicenseStatus StatusFromInternalLoginResult(InternalLoginResult internalLoginResult)
        {
            var statusList = new List<LicenseStatus>();
            if (internalLoginResult == null || internalLoginResult.LoggedInFeatures == null ||
                internalLoginResult.LoggedInFeatures.Count == 0)
            {
                return LicenseStatus.InvalidNoLicense;
            }
            statusList.Add(LicenseStatus.Valid);
            statusList.Add(LicenseStatus.Valid);
            statusList.Add(LicenseStatus.InvalidNoLicense);
            statusList.Add(LicenseStatus.InvalidNoLicense);
            statusList.Add(LicenseStatus.Invalid);
            statusList.Add(LicenseStatus.InvalidExpired);
            statusList.Add(LicenseStatus.InvalidNotStarted);
            // Starting at index 0 means a result of only unlisted statuses reports Valid.
            var num = 0;
            foreach (var item in internalLoginResult.LoggedInFeatures)
            {
                var status = item.Value.Status;
                var num2 = statusList.IndexOf(status);
                if (num2 > num)
                {
                    num = num2;
                }
            }
            return statusList[num];
        }

        /// <summary>
        /// Sets the feature's current id to the first logged-in feature id it covers, by exact id
        /// or by its MinId..MaxId range.
        /// </summary>
        private void SyncFeatureId(LicenseFeature feature, InternalLoginResult internalLoginResult)
        {
            foreach (var keyOfMappedFeatureWithSameImplementation in internalLoginResult.LoggedInFeatures.Keys)
            {
                if (!FeatureContainsId(feature, keyOfMappedFeatureWithSameImplementation)) continue;
                feature.SetCurrentId(keyOfMappedFeatureWithSameImplementation);
                break;
            }
        }

        /// <summary>
        /// Goes through the logged-in products in list order. For each, it takes a fresh copy of
        /// the XML reduced to the smallest product holding both the new features and that product's
        /// required ones, preferring the local host. The first success returns just that info and
        /// names the product to replace. With none, the discoverer orders all candidate infos for
        /// the new features alone.
        /// </summary>
        private List<XmlHaspInfo> FindProductToLogIn(List<LicenseFeature> features, string availableFeatures, out InternalLoginResult oldProduct)
        {
            foreach (var loggedInProduct in _loggedInProducts)
            {
                // Deserialized anew on each pass, because ReduceToSingleProduct trims the tree in
                // place.
                var newFeatureInfo = XmlUtil.Deserialize<XmlHaspInfo>(availableFeatures);
                var featuresToRequest = features.ToList();
                featuresToRequest.AddRange(loggedInProduct.RequiredFeatures.ToList());
                ReduceToSingleProduct(newFeatureInfo, featuresToRequest, true);
                if (!newFeatureInfo.Hosts.Any()) continue;
                oldProduct = loggedInProduct;
                return new List<XmlHaspInfo> { newFeatureInfo };
            }
            oldProduct = null;
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(availableFeatures);
            return _productDiscoverer.GetHaspInfosInOrder(features, haspInfo);
        }

        /// <summary>
        /// For each logged-in product, collects from a fresh parse every key whose id equals that
        /// product's key id. A key appears more than once when several products share it.
        /// </summary>
        private List<XmlHostKey> FindHostKeys(string availableFeatures)
        {
            var matchingKeys = new List<XmlHostKey>();
            foreach (var hostKeyId in _loggedInProducts.Select(r => r.HostKey.Id))
            {
                var newFeatureInfo = XmlUtil.Deserialize<XmlHaspInfo>(availableFeatures);
                var keysWithSameId = newFeatureInfo.Hosts.SelectMany(x => x.HostKeys)
                    .Where(k => k.Id.Equals(hostKeyId));
                if (newFeatureInfo.Hosts.Any()) matchingKeys.AddRange(keysWithSameId);
            }
            return matchingKeys;
        }

        /// <summary>
        /// Removes, at every level, products whose name differs from productName, ignoring case.
        /// Keys and hosts left empty remain, so callers clean up afterwards.
        /// </summary>
        private void KeepOnlyOneProduct(XmlHaspInfo haspInfo, string productName)
        {
            for (var hostIndex = haspInfo.Hosts.Count - 1; hostIndex >= 0; hostIndex--)
            {
                var host = haspInfo.Hosts[hostIndex];
                KeepOnlyOneProduct(host, productName);
            }
        }

        private void KeepOnlyOneProduct(XmlHost host, string productName)
        {
            for (var hostKeyIndex = host.HostKeys.Count - 1; hostKeyIndex >= 0; hostKeyIndex--)
            {
                var hostKey = host.HostKeys[hostKeyIndex];
                KeepOnlyOneProduct(hostKey, productName);
            }
        }

        private void KeepOnlyOneProduct(XmlHostKey hostKey, string productName)
        {
            // Runs backwards so that RemoveAt doesn't shift items not yet visited.
            for (var productIndex = hostKey.Product.Count - 1; productIndex >= 0; productIndex--)
            {
                var product = hostKey.Product[productIndex];
                if (string.Compare(productName, product.Name, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    hostKey.Product.RemoveAt(productIndex);
                }
            }
        }

        /// <summary>
        /// Not started means the time start doesn't parse as an integer, for example
        /// "uninitialized". Locked or unusable features, and licence types other than trial or
        /// temporary (compared case-insensitively), are rejected.
        /// </summary>
        private bool FeatureIsUnlockedNotStartedPredicate(XmlFeature feature)
        {
            if (!feature.Usable || feature.Locked) return false;
            var licenseType = feature.LicenseType.ToLower();
            return (licenseType == "trial" || licenseType == "temporary") && !IsNumericValue(feature.TimeStart);
        }

        private bool FeatureIsUsablePredicate(XmlFeature feature)
        {
            return feature.Usable;
        }

        /// <summary>
        /// The mirror of the not-started predicate: unlocked and usable, trial or temporary, with a
        /// numeric time start.
        /// </summary>
        private bool FeatureIsUnlockedAndStartedPredicate(XmlFeature feature)
        {
            if (!feature.Usable || feature.Locked) return false;
            var licenseType = feature.LicenseType.ToLower();
            return (licenseType == "trial" || licenseType == "temporary") && IsNumericValue(feature.TimeStart);
        }

        /// <summary>
        /// Perpetual features count as started whenever they are usable; trial and temporary ones
        /// when their time start is numeric; any other type does not. Locked state is not checked
        /// here.
        /// </summary>
        private bool FeatureIsStarted(XmlFeature feature, Predicate<XmlFeature> predicate)
        {
            if (!feature.Usable) return false;
            var licenseType = feature.LicenseType.ToLower();
            switch (licenseType)
            {
                case "perpetual":
                    return true;

                case "trial":
                case "temporary":
                    return IsNumericValue(feature.TimeStart);
            }
            return false;
        }

        /// <summary>
        /// Valid needs at least one logged-in feature, with every one Valid. The expired and
        /// not-started entries that Login records therefore make a product invalid.
        /// </summary>
        private static bool InternalLoginResultIsValid(InternalLoginResult internalLoginResult)
        {
            if (internalLoginResult == null || internalLoginResult.LoggedInFeatures == null ||
                internalLoginResult.LoggedInFeatures.Count == 0)
            {
                return false;
            }
            return internalLoginResult.LoggedInFeatures.All(x => x.Value.Status == LicenseStatus.Valid);
        }

        /// <summary>
        /// Each usable feature on any key sets the current id of the first requested feature whose
        /// inclusive range holds it, so later matches overwrite earlier ones. With a range 100–199
        /// and usable features 120 then 150, the current id ends as 150.
        /// </summary>
        private void UpdateFeatureRanges(IEnumerable<LicenseFeature> features, bool onlyLocal)
        {
            var sessionInfo = FindFeatures(Enumerable.Empty<int>(), onlyLocal);
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(sessionInfo);
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        foreach (var feature in product.Features.Where(feature => feature.Usable))
                        {
                            var licenseFeature = GetFeatureInRange(features, feature);
                            licenseFeature?.SetCurrentId(feature.Id);
                        }
                    }
                }
            }
        }

        private static LicenseFeature GetFeatureInRange(IEnumerable<LicenseFeature> features, XmlFeature feature)
        {
            // Bounds are inclusive at both ends.
            return features.FirstOrDefault(x => feature.Id <= x.MaxId && feature.Id >= x.MinId);
        }

        /// <summary>
        /// Ids of every usable feature, on any key, that falls in at least one requested range.
        /// </summary>
        private IEnumerable<int> FindRangeFeatures(IEnumerable<LicenseFeature> features, bool onlyLocal)
        {
            var sessionInfo = FindFeatures(Enumerable.Empty<int>(), onlyLocal);
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(sessionInfo);
            return haspInfo.Hosts.SelectMany(host => host.HostKeys,
                    (host, hostKey) => new {host, hostKey})
                .SelectMany(@t => @t.hostKey.Product, (@t, product) => new {@t, product})
                .SelectMany(@t => @t.product.Features, (@t, feature) => new {@t, feature})
                .Where(@t => FeatureIsInRange(@t.feature, features) && @t.feature.Usable)
                .Select(@t => @t.feature.Id).ToList();
        }

        private static bool FeatureIsInRange(XmlFeature feature, IEnumerable<LicenseFeature> features)
        {
            return features.Any(x => feature.Id <= x.MaxId && feature.Id >= x.MinId);
        }

        /// <summary>
        /// Stops at the first product in _loggedInProducts that holds a feature id the request
        /// covers; other products are not tried. A working session adds the feature to that
        /// product's required list. A failed one removes the key, disposes every session of that
        /// product and drops the product.
        /// </summary>
        private LoginResult ValidateFeature(LicenseFeature feature)
        {
            TraceUtil.TraceIt($"Validate Feature [{feature?.Id}]");
            foreach (var keyValuePair in _loggedInProducts)
            {
                var existingKey = LoggedInFeaturesContainsFeature(keyValuePair.LoggedInFeatures.Keys, feature);
                // LoggedInFeaturesContainsFeature returns 0 when nothing matches, so non-positive
                // results are skipped.
                if (existingKey <= 0) continue;
                // Refreshes the product XML from the licence context before the session is read.
                UpdateLoggedInFeature(keyValuePair);
                TraceUtil.TraceIt($"Validate Feature [{feature?.Id}] on Product [{keyValuePair.Product.Id}]");
                var session = keyValuePair.LoggedInFeatures[existingKey].Session;
                var sessionStatus = GetSessionStatus(session);
                TraceUtil.TraceIt($"Validate Feature - Session info / status [{sessionStatus}]");
                // The feature's current id is set before the status is known, so it changes even
                // when the check fails.
                feature.SetCurrentId(existingKey);
                if (IsPositiveLoginResult(sessionStatus))
                {
                    keyValuePair.RequiredFeatures.Add(feature);
                    return new LoginResult(true, null, LicenseStatus.Valid, null, string.Empty,
                        GetLicenseInfoFromLoginResult(keyValuePair), default(int),
                        GetLicenseType(keyValuePair.Product),
                        GetExpirationDate(keyValuePair.Product));
                }
                // The method returns right after this, so removing the product from the list being
                // enumerated doesn't disturb the loop.
                RemoveFromLoggedInFeatures(keyValuePair.Product.Id, existingKey);
                LogoutInternalProduct(keyValuePair);
                keyValuePair.LoggedInFeatures.Remove(existingKey);
                return new LoginResult(false, null, LicenseStatus.InvalidNoLicense, null, LicenseType.None,
                    new DateTime(1900, 1, 1));
            }
            return new LoginResult(false, null, LicenseStatus.InvalidNoLicense, null, LicenseType.None,
                new DateTime(1900, 1, 1));
        }

        private void UpdateLoggedInFeature(InternalLoginResult item)
        {
            // Finds the stored key in a fresh licence context by its id.
            var keys = XmlUtil.Deserialize<XmlHaspInfo>(GetLicenseContext()).Hosts.SelectMany(h => h.HostKeys)
                .Where(k => k.Id.Equals(item.HostKey.Id));
            if (keys.Any())
            {
                // Replaces the product, and the key's product list, with the current ones; First
                // throws if the product id is no longer on the key. Nothing changes when the key
                // isn't found.
                item.Product = keys.First().Product.First(p => p.Id.Equals(item.Product.Id));
                item.HostKey.Product = keys.First().Product;
            }
        }

        /// <summary>
        /// Removes only the exact (product id, feature id) key, if it is present.
        /// </summary>
        private void RemoveFromLoggedInFeatures(int productId, int loggedInFeature)
        {
            var loggedInFeatures =
                _loggedInFeatures.Keys.FirstOrDefault(x => x.Item1 == productId && x.Item2 == loggedInFeature);
            if (loggedInFeatures != null) _loggedInFeatures.Remove(loggedInFeatures);
        }

        /// <summary>
        /// Disposes every session of the product and sets its entries to null before the product
        /// leaves _loggedInProducts. The matching _loggedInFeatures entries are not touched here.
        /// </summary>
        private void LogoutInternalProduct(InternalLoginResult product)
        {
            var loggedInFeatures = product.LoggedInFeatures;
            // The keys are copied to a list because the loop assigns into the same dictionary it
            // would otherwise be enumerating.
            foreach (var feature in loggedInFeatures.Keys.ToList())
            {
                var session = loggedInFeatures[feature].Session;
                loggedInFeatures[feature] = null;
                session.Dispose();
            }
            _loggedInProducts.Remove(product);
        }

        /// <summary>
        /// 0 means no match, since FirstOrDefault on ints yields 0.
        /// </summary>
        private int LoggedInFeaturesContainsFeature(IEnumerable<int> features, LicenseFeature feature)
        {
            return features.FirstOrDefault(x => FeatureContainsId(feature, x));
        }

        /// <summary>
        /// A non-positive MinId means a single id. Otherwise MinId..MaxId inclusive is used: MinId
        /// 100 and MaxId 199 cover 150.
        /// </summary>
        private static bool FeatureContainsId(LicenseFeature feature, int featureId)
        {
            if (feature.MinId <= 0)
            {
                return feature.Id == featureId;
            }
            return feature.MinId <= featureId && feature.MaxId >= featureId;
        }

        /// <summary>
        /// Reads one byte of the session's read-write memory. The read status stands for the
        /// session's health; the byte itself is ignored.
        /// </summary>
        private HaspStatus GetSessionStatus(Hasp session)
        {
            var userProperties = session.GetFile(HaspFileId.ReadWrite);
            var buffer = new byte[1];
            return userProperties.Read(buffer, 0, buffer.Length);
        }

        private Tuple<int, int> GetSimilarKey(Tuple<int, int> keyToFind)
        {
            // keyToFind.Item1 = productId (can be 0 while searching)
            // keyToFind.Item2 = featureId
            return _loggedInFeatures.Keys.FirstOrDefault(x =>
                (keyToFind.Item1 == 0 || x.Item1 == keyToFind.Item1) && x.Item2 == keyToFind.Item2);
        }

        private Tuple<int, int> GetKeyContainingFeature(int featureId)
        {
            // .Item1 = productId
            // .Item2 = featureId
            return _loggedInFeatures.Keys.FirstOrDefault(x => x.Item2 == featureId);
        }

        /// <summary>
        /// Removes and disposes every session stored under each feature id, whatever its product.
        /// </summary>
        private void LogoutAllFeatures(IEnumerable<LicenseFeature> features)
        {
            foreach (var feature in features)
            {
                // ToList takes a snapshot of the keys so entries can be removed inside the loop.
                foreach (var key in _loggedInFeatures.Keys.Where(x => x.Item2 == feature.Id).ToList())
                {
                    var loginContext = _loggedInFeatures[key];
                    _loggedInFeatures.Remove(key);
                    loginContext.Dispose();
                }
            }
        }

        /// <summary>
        /// Narrows the info in order: usable features only; products holding all requested
        /// features; the local host when one is present; and, with reduceToSmallerProduct, the
        /// product with the fewest features. Empty keys and hosts are removed between steps.
        /// </summary>
        private void ReduceToSingleProduct(XmlHaspInfo haspInfo, IEnumerable<LicenseFeature> requestedFeatures, bool reduceToSmallerProduct = true)
        {
            haspInfo.ApplyFilterToFeatures(FeatureIsUsablePredicate);
            haspInfo.CleanEmptyHosts();
            var productsToRemove = GetProductsToRemove(haspInfo, requestedFeatures);
            RemoveProducts(haspInfo, productsToRemove);
            haspInfo.CleanEmptyHosts();
            // Remote hosts are dropped only when a local host survived the earlier steps.
            KeepOnlyLocal(haspInfo);
            haspInfo.CleanEmptyHosts();
            if (!reduceToSmallerProduct) return;
            var smallerProduct = GetSmallerProduct(haspInfo);
            KeepOnlyOneProduct(haspInfo, smallerProduct);
        }

        /// <summary>
        /// Keeps products equal to the chosen one, then removes the keys and hosts they leave
        /// empty.
        /// </summary>
        private static void KeepOnlyOneProduct(XmlHaspInfo haspInfo, XmlProduct smallerProduct)
        {
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    hostKey.Product.RemoveAll(x => !x.Equals(smallerProduct));
                }
                host.HostKeys.RemoveAll(x => x.Product.Count == 0);
            }
            haspInfo.Hosts.RemoveAll(x => x.HostKeys.Count == 0);
        }

        /// <summary>
        /// Ties go to the product found later, because only strictly larger counts are skipped:
        /// with counts 5, 3 and 3, the second 3 wins. A product with more than 9999 features is
        /// never chosen, and the result is null when there is no product.
        /// </summary>
        private static XmlProduct GetSmallerProduct(XmlHaspInfo haspInfo)
        {
            var productSize = 9999;
            XmlProduct result = null;
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        if (product.Features.Count > productSize) continue;
                        productSize = product.Features.Count;
                        result = product;
                    }
                }
            }
            return result;
        }

        private static void KeepOnlyLocal(XmlHaspInfo haspInfo)
        {
            const string localIp = "127.0.0.1";
            if (haspInfo.Hosts.Any(x => x.IpAddress == localIp)) haspInfo.Hosts.RemoveAll(x => x.IpAddress != localIp);
        }

        private static void RemoveProducts(XmlHaspInfo haspInfo, List<XmlProduct> productsToRemove)
        {
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    // List.Contains uses the products' own equality to decide which ones to
                    // remove.
                    hostKey.Product.RemoveAll(productsToRemove.Contains);
                }
            }
        }

        private List<XmlProduct> GetProductsToRemove(XmlHaspInfo haspInfo, IEnumerable<LicenseFeature> requestedFeatures)
        {
            var result = new List<XmlProduct>();
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        // Lists each product lacking at least one requested feature.
                        if (!ProductContainsAllFeatures(product, requestedFeatures)) result.Add(product);
                    }
                }
            }
            return result;
        }

        private bool ProductContainsAllFeatures(XmlProduct product, IEnumerable<LicenseFeature> requestedFeatures)
        {
            return requestedFeatures.All(x => ProductContainsFeature(x, product));
        }

        private bool ProductContainsFeature(LicenseFeature feature, XmlProduct product)
        {
            // A requested feature counts as held when any feature id on the product falls in its
            // id or range.
            return product.Features.Any(y => FeatureContainsId(feature, y.Id));
        }

        /// <summary>
        /// The date comes from the licence type of the product's first feature: 1900-01-01 for
        /// none, 2100-01-01 for perpetual or execution count, and the computed finish date for
        /// time-limited types. The first feature is read before the type check, so a product
        /// without features throws here.
        /// </summary>
        private DateTime GetExpirationDate(XmlProduct product)
        {
            var feature = product.Features[0];
            var licenseType = GetLicenseType(product);
            switch (licenseType)
            {
                case LicenseType.None:
                    return new DateTime(1900, 1, 1);

                case LicenseType.Perpetual:
                    return new DateTime(2100, 1, 1);

                case LicenseType.TimePeriod:
                    return ModelHelper.GetTemporaryFeatureInfo(feature, DateTime.Now).FinishDate;

                case LicenseType.Trial:
                    return ModelHelper.GetTemporaryFeatureInfo(feature, DateTime.Now).FinishDate;

                case LicenseType.ExecutionCount:
                    return new DateTime(2100, 1, 1);

                case LicenseType.ExpirationDate:
                    return ModelHelper.GetTemporaryFeatureInfo(feature, DateTime.Now).FinishDate;
            }

            return new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// Only "perpetual", "expiration" and "trial", trimmed and in any case, map to a type. Any
        /// other string, and a product without features, gives LicenseType.None.
        /// </summary>
        private LicenseType GetLicenseType(XmlProduct product)
        {
            var hProd = new Dictionary<string, LicenseType>
            {
                {"perpetual", LicenseType.Perpetual},
                {"expiration", LicenseType.ExpirationDate},
                {"trial", LicenseType.Trial}
            };

            if (product.Features.Count == 0) return LicenseType.None;

            var feature = product.Features[0];
            return hProd.TryGetValue(feature.LicenseType.ToLower().Trim(), out var value) ? value : LicenseType.None;
        }

        private void AddNewLoggedInFeaturesToInternalMap(Dictionary<int, FeatureLoginContext> loggedInFeatures)
        {
            foreach (var featureId in loggedInFeatures.Keys)
            {
                // Each session is stored under (its product id, feature id). A context with
                // product id 0 matches the first key with that feature id under any product.
                var existingKey = new Tuple<int, int>(loggedInFeatures[featureId].ProductId, featureId);
                // Reusing a found key means a new session replaces the stored one without logging
                // the old one out; with no match, a new entry is added.
                var foundKey = GetSimilarKey(existingKey) ?? existingKey;
                lock (_sync)
                {
                    _loggedInFeatures[foundKey] = loggedInFeatures[featureId].Session;
                }
            }
        }

        private bool ForceLogin(int featureId)
        {
            var key = GetKeyContainingFeature(featureId);
            if (key != null) // the feature is already registered
            {
                return false;
            }

            // Logs one feature in on localhost. The new Hasp object is stored only when the login
            // status is Ok.
            var session = new Hasp(HaspFeature.FromFeature(featureId));
            const string scope = "<haspscope><license_manager hostname = \"localhost\" /></haspscope>";
            var result = session.Login(_initializationArgs.VendorCode, scope);
            if (!IsPositiveLoginResult(result)) return false;
            // Product id 0 lets GetSimilarKey and ForceLogout(int) find this key without knowing
            // the product.
            key = new Tuple<int, int>(0, featureId);
            _loggedInFeatures.Add(key, session);
            return true;
        }

        private bool ForceLogout(int featureId)
        {
            var key = new Tuple<int, int>(0, featureId);
            return ForceLogout(key);
        }

        private bool ForceLogout(Tuple<int, int> key)
        {
            // With key.Item1 0, this finds the first key for the feature under any product;
            // otherwise the product id must match too.
            var licenseKey = GetSimilarKey(key);
            if (licenseKey == null) return false;
            if (!_loggedInFeatures.TryGetValue(licenseKey, out var session)) return false;
            // The key is removed after Logout, and the result is true once a stored session was
            // found.
            session.Logout();
            _loggedInFeatures.Remove(licenseKey);
            return true;
        }

        private string GetHostId(string hostId)
        {
            // Expects a non-null string, since it is trimmed; a blank value means localhost.
            if (string.IsNullOrEmpty(hostId.Trim()))
            {
                hostId = "localhost";
            }

            var scope =
                $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>    <license_manager hostname=\"{hostId}\" /></haspscope>";
            var format =
                "<haspformat root=\"location\">    <license_manager>        <attribute name=\"id\" />        <attribute name=\"time\" />        <element name=\"hostname\" />        <element name=\"version\" />        <element name=\"host_fingerprint\" />        <element name=\"is_embedded_lm\" />      </license_manager></haspformat>";
            string info = null;
            // The status is discarded; the location XML, or whatever info holds, starting from
            // null, is returned.
            Hasp.GetInfo(scope, format, _initializationArgs.VendorCode, ref info);
            return info;
        }

        /// <summary>
        /// Builds the rehost action and the source scope from the key id, and asks the API to
        /// transfer the key to localId. It returns the V2C text, with the status through out.
        /// </summary>
        private string GetTransferInfo(string keyId, string localId, out HaspStatus status)
        {
            const string format = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><rehost><hasp id=\"{0}\" /></rehost>";
            const string scope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>    <hasp id=\"{0}\" /></haspscope>";
            var rehost = string.Format(format, keyId);
            var hasp = string.Format(scope, keyId);
            string info = null;

            status = Hasp.Transfer(rehost, hasp, _initializationArgs.VendorCode, localId, ref info);
            TraceUtil.TraceIt($"Get Transfer Info result [{status}]");
            return info;
        }

        /// <summary>
        /// Lists only rehostable keys on hosts other than 127.0.0.1.
        /// </summary>
        private List<RehostableKey> GetRehostableKeysFromInfo(XmlHaspInfo haspInfo)
        {
            var result = new List<RehostableKey>();
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    if (!hostKey.IsRehostable || !HostIsRemote(host)) continue;
                    result.Add(CreateRehostableKeyItem(host, hostKey));
                }
            }
            return result;
        }

        private RehostableKey CreateRehostableKeyItem(XmlHost host, XmlHostKey hostKey)
        {
            var products = GetProductList(hostKey.Product);
            return new RehostableKey(host.HostName, host.IpAddress, hostKey.Id, products);
        }

        /// <summary>
        /// Joins names with a comma and space: products A and B give "A, B", and an empty list
        /// gives an empty string.
        /// </summary>
        private string GetProductList(List<XmlProduct> products)
        {
            var addSeparator = false;
            var stringBuilder = new StringBuilder();
            foreach (var product in products)
            {
                if (addSeparator)
                {
                    stringBuilder.Append(", ");
                }
                addSeparator = true;
                stringBuilder.Append(product.Name);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// A case-insensitive comparison with the loopback address; a host reported by name or by
        /// another local address counts as remote.
        /// </summary>
        private bool HostIsRemote(XmlHost host)
        {
            return string.Compare(host.IpAddress, "127.0.0.1", StringComparison.InvariantCultureIgnoreCase) != 0;
        }

        private HostInfo GetHostInfoFromXmlHostKey(XmlHostKey hostKey)
        {
            // Host scope is None and the feature list is empty; only the key id and key type are
            // carried.
            return new HostInfo(hostKey.Id, GetHostType(hostKey.Type), HostScope.None, new List<FeatureInfo>());
        }

        protected virtual void OnLicenseContextChanged()
        {
            LicenseContextChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Reads the local licence manager and drops remote hosts. It takes the keys EmptyHaspKeys
        /// reports before the locked-feature filter changes the tree, then adds the keys holding
        /// locked features and removes duplicates.
        /// </summary>
        private IEnumerable<string> GetAllLockedHaspKeys()
        {
            var haspInfoStarted = FindFeatures(Enumerable.Empty<int>(), true);
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(haspInfoStarted);

            RemoveRemoteHosts(haspInfo);
            var hostIdsEmpty = haspInfo.EmptyHaspKeys().ToList();
            haspInfo.ApplyFilterToFeatures(ListFilterHelper.FeatureIsLocked);
            haspInfo.CleanEmptyHosts();
            var hostIds = haspInfo.HaspKeys().ToList();
            hostIds.AddRange(hostIdsEmpty);
            return hostIds.Distinct().ToList();
        }

        private void RemoveRemoteHosts(XmlHaspInfo haspInfo)
        {
            // Runs backwards so RemoveAt doesn't skip hosts; the IP is trimmed before the loopback
            // comparison.
            for (var hostIndex = haspInfo.Hosts.Count - 1; hostIndex >= 0; hostIndex--)
            {
                if (haspInfo.Hosts[hostIndex].IpAddress.Trim() != "127.0.0.1")
                {
                    haspInfo.Hosts.RemoveAt(hostIndex);
                }
            }
        }

        private string GetLockedHaspKey(bool includePortLock)
        {
            var haspInfoStarted = FindFeatures(Enumerable.Empty<int>(), true);
            var xmlInfo = XmlUtil.Deserialize<XmlHaspInfo>(haspInfoStarted);

            var hostIdLock = GetLockedHaspKeyId(xmlInfo, includePortLock);

            // No qualifying key gives an empty string without a C2V request.
            if (string.IsNullOrEmpty(hostIdLock)) return string.Empty;

            return GetC2VContent(hostIdLock);
        }

        /// <summary>
        /// Returns the id of the first key, host by host, that has any locked feature. HASP-HL
        /// keys, in any case, are skipped unless includePortLock is set.
        /// </summary>
        private static string GetLockedHaspKeyId(XmlHaspInfo xmlInfo, bool includePortLock)
        {
            foreach (var host in xmlInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        foreach (var feature in product.Features)
                        {
                            if (!feature.Locked) continue;
                            if (!includePortLock &&
                                string.Compare(hostKey.Type, "HASP-HL", StringComparison.InvariantCultureIgnoreCase) == 0)
                                continue;
                            return hostKey.Id;
                        }
                    }
                }
            }

            return string.Empty;
        }

        private HostInfo GetHostInfoFromLoginResult(InternalLoginResult loginResult)
        {
            // The key type picks the host type, and the host IP picks the scope; the feature list
            // is left null.
            var hostType = GetHostType(loginResult.HostKey.Type);
            var hostScope = GetHostScope(loginResult.Host.IpAddress);
            var result = new HostInfo(loginResult.HostKey.Id, hostType, hostScope, null);

            TraceUtil.TraceIt($"GetHostInfoFromLoginResult - HostType [{hostType}]");
            TraceUtil.TraceIt($"GetHostInfoFromLoginResult - HostScope [{hostScope}]");

            return result;
        }

        private static HostScope GetHostScope(string ipAddress)
        {
            // Exact string match; anything else, including null, is Remote.
            return ipAddress == "127.0.0.1" ? HostScope.Local : HostScope.Remote;
        }

        private static HostType GetHostType(string type)
        {
            // Case-insensitive; every other key type, including an empty string, is treated as Sl,
            // and null throws.
            return type.ToLower() == "hasp-hl" ? HostType.Hl : HostType.Sl;
        }

        /// <summary>
        /// Returns the first product, host by host, that ContainsStartedFeatures accepts for the
        /// list; null when none does.
        /// </summary>
        private XmlProduct GetXmlProductContainingFeatures(List<int> list, XmlHaspInfo haspInfo)
        {
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        if (product.ContainsStartedFeatures(list))
                            return product;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Tries scopes in the given order and stops at the first valid result. Otherwise it
        /// returns the last result tried, or an empty result when there are no scopes; both count
        /// as invalid.
        /// </summary>
        private InternalLoginResult LoginSimpleMode(List<ProductScopeResult> productScopes, IEnumerable<LicenseFeature> features)
        {
            var result = new InternalLoginResult();
            foreach (var scope in productScopes)
            {
                result = LoginSimpleModeAux(scope, features);
                if (InternalLoginResultIsValid(result)) break;
            }
            return result;
        }

        private static LicenseStatus StatusFromHasp(HaspStatus loginStatus)
        {
            // Ok maps to Valid and TooOldLM to OutdatedLM; every other API status becomes
            // InvalidNoLicense.
            switch (loginStatus)
            {
                case HaspStatus.StatusOk:
                    return LicenseStatus.Valid;

                case HaspStatus.TooOldLM:
                    return LicenseStatus.OutdatedLM;

                default:
                    return LicenseStatus.InvalidNoLicense;
            }
        }

        private static bool IsPositiveUpdateResult(HaspStatus loginStatus)
        {
            if (loginStatus == HaspStatus.StatusOk || loginStatus == HaspStatus.UpdateAlreadyAdded) return true;
            return false;
        }

        private static bool IsPositiveLoginResult(HaspStatus loginStatus)
        {
            if (loginStatus == HaspStatus.StatusOk) return true;
            return false;
        }

        /// <summary>
        /// Logs in every feature of the product that the discoverer picks from this info, and
        /// returns null when it picks none. Unlocked expired features, and unlocked usable
        /// not-started ones unless forceLogin, are recorded with a status but no session. Any of
        /// these, or a failed login, sets loginIsCorrect, which logs out the sessions that did
        /// open. The contexts are returned either way.
        /// </summary>
        private InternalLoginResult Login(XmlHaspInfo haspInfo, bool forceLogin = false)
        {
            var productScopeResult = _productDiscoverer.GetProductScope(haspInfo);
            var loggedInFeatures = new Dictionary<int, FeatureLoginContext>();
            var faultedFeatures = new Dictionary<int, FeatureLoginContext>();
            var internalLoginResult = new InternalLoginResult();
            var loginIsCorrect = false;
            if (productScopeResult.Product == null)
            {
                return null;
            }

            foreach (var feature in productScopeResult.Product.Features)
            {
                var productId = productScopeResult.Product.Id;
                // Locked features skip both checks and go straight to a login attempt.
                if (!feature.Locked)
                {
                    if (feature.Expired)
                    {
                        loggedInFeatures.Add(feature.Id, new FeatureLoginContext
                        {
                            FeatureId = feature.Id,
                            Status = LicenseStatus.InvalidExpired,
                            Session = null
                        });
                        loginIsCorrect = true;
                        continue;
                    }
                    // Usable with a non-numeric time start means not started. forceLogin skips
                    // this check so the trial-start methods can open such features.
                    if (feature.Usable && !IsNumericValue(feature.TimeStart) && !forceLogin)
                    {
                        loggedInFeatures.Add(feature.Id, new FeatureLoginContext
                        {
                            FeatureId = feature.Id,
                            Status = LicenseStatus.InvalidNotStarted,
                            Session = null,
                            ProductId = productId
                        });
                        loginIsCorrect = true;
                        continue;
                    }
                }

                // Reached by locked features, and by unlocked ones that are neither expired nor
                // held back as not started.
                var featureContext = InternalLoginFeature(productScopeResult, feature.Id);

                if (featureContext.Status != LicenseStatus.Valid)
                {
                    faultedFeatures.Add(featureContext.FeatureId, featureContext);
                    loginIsCorrect = true;
                    continue;
                }
                loggedInFeatures.Add(featureContext.FeatureId, featureContext);
            }

            if (loginIsCorrect)
            {
                foreach (var featureLogin in loggedInFeatures.Values)
                {
                    // Session is null for the expired and not-started entries, hence the
                    // null-conditional call.
                    featureLogin.Session?.Logout();
                }
            }

            internalLoginResult.Host = productScopeResult.Host;
            internalLoginResult.HostKey = productScopeResult.HostKey;
            internalLoginResult.Product = productScopeResult.Product;
            internalLoginResult.LoggedInFeatures = loggedInFeatures;
            internalLoginResult.FaultedFeatures = faultedFeatures;
            return internalLoginResult;
        }

        /// <summary>
        /// Like Login, but only the requested feature ids are logged in within this product scope,
        /// with no expired or not-started checks. A scope without a product returns an empty
        /// result.
        /// </summary>
        private InternalLoginResult LoginSimpleModeAux(ProductScopeResult productScope,
            IEnumerable<LicenseFeature> features)
        {
            var loggedInFeatures = new Dictionary<int, FeatureLoginContext>();
            var faultedFeatures = new Dictionary<int, FeatureLoginContext>();
            var internalLoginResult = new InternalLoginResult();
            var loginIsCorrect = false;
            if (productScope.Product == null)
            {
                return internalLoginResult;
            }

            foreach (var feature in features)
            {
                var featureContext = InternalLoginFeature(productScope, feature.Id);

                if (featureContext.Status != LicenseStatus.Valid)
                {
                    faultedFeatures.Add(featureContext.FeatureId, featureContext);
                    loginIsCorrect = true;
                    continue;
                }
                loggedInFeatures.Add(featureContext.FeatureId, featureContext);
            }

            if (loginIsCorrect)
            {
                foreach (var featureLogin in loggedInFeatures.Values)
                {
                    // No null check is needed here, since every entry in this dictionary came from
                    // InternalLoginFeature with a session.
                    featureLogin.Session.Logout();
                }
            }

            internalLoginResult.Host = productScope.Host;
            internalLoginResult.HostKey = productScope.HostKey;
            internalLoginResult.Product = productScope.Product;
            internalLoginResult.LoggedInFeatures = loggedInFeatures;
            internalLoginResult.FaultedFeatures = faultedFeatures;
            return internalLoginResult;
        }

        /// <summary>
        /// Opens a new session for one feature inside the given scope and returns it with the
        /// status mapped by StatusFromHasp. The session stays in the context whatever the status.
        /// </summary>
        private FeatureLoginContext InternalLoginFeature(ProductScopeResult loginScope, int featureId)
        {
            var productId = loginScope.Product.Id;
            var session = new Hasp(HaspFeature.FromFeature(featureId));
            var loginStatus = session.Login(_initializationArgs.VendorCode, loginScope.Scope);
            TraceUtil.TraceIt("Status={0}", loginStatus);
            return new FeatureLoginContext
            {
                FeatureId = featureId,
                Status = StatusFromHasp(loginStatus),
                Session = session,
                ProductId = productId
            };
        }

        /// <summary>
        /// True for text that int.TryParse accepts, such as digits with an optional sign; false for
        /// "uninitialized", empty or null.
        /// </summary>
        private bool IsNumericValue(string text)
        {
            int value;
            return int.TryParse(text, out value);
        }

        /// <summary>
        /// Returns null when the product's locked state doesn't fit the request. Otherwise every
        /// feature of the product is logged in within the product's scope. If any login fails, the
        /// successful sessions are logged out, and the result still lists both sets.
        /// </summary>
        private InternalLoginResult Login(LicenseProduct licenseProduct, XmlProduct product, XmlHaspInfo haspInfo)
        {
            if (!product.LockedStateIsValid(licenseProduct.IsLocked)) return null;
            var productScopeResult = GetProductScope(product, haspInfo);
            var loginResult = new InternalLoginResult
            {
                Host = productScopeResult.Host,
                HostKey = productScopeResult.HostKey,
                Product = productScopeResult.Product
            };
            var faultedFeatures = false;
            foreach (var feature in product.Features)
            {
                var featureContext = InternalLoginFeature(productScopeResult, feature.Id);

                if (featureContext.Status != LicenseStatus.Valid)
                {
                    loginResult.FaultedFeatures.Add(featureContext.FeatureId, featureContext);
                    faultedFeatures = true;
                    continue;
                }
                loginResult.LoggedInFeatures.Add(featureContext.FeatureId, featureContext);
            }

            // With no faults, every session stays open for the caller to store.
            if (!faultedFeatures) return loginResult;
            
            foreach (var featureLogin in loginResult.LoggedInFeatures.Values)
            {
                featureLogin.Session.Logout();
            }

            return loginResult;
        }

        /// <summary>
        /// Finds the first product equal to the given one and builds a scope naming its host name,
        /// key id and product id. With no match, the result has no scope, host or product.
        /// </summary>
        private static ProductScopeResult GetProductScope(XmlProduct product, XmlHaspInfo haspInfo)
        {
            var productScope = new ProductScopeResult();
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var productOriginal in hostKey.Product)
                    {
                        if (!productOriginal.Equals(product)) continue;
                        var scopeFormat =
                            "<haspscope><license_manager hostname = \"{0}\"><hasp id=\"{1}\"><product id=\"{2}\" /></hasp></license_manager></haspscope>";
                        productScope.Scope = string.Format(scopeFormat, host.HostName, hostKey.Id, productOriginal.Id);
                        productScope.Host = host;
                        productScope.HostKey = hostKey;
                        productScope.Product = productOriginal;
                        TraceUtil.TraceIt("Scope: hst={0}; hid={1}; pid={2}", host.HostName, hostKey.Id,
                            productOriginal.Id);
                        return productScope;
                    }
                }
            }

            return productScope;
        }

        /// <summary>
        /// Asks the localhost licence manager for the update-info C2V of one key; the status is
        /// only traced.
        /// </summary>
        private string GetC2VContent(string haspKeyId)
        {
            var c2V = string.Empty;
            var initialStatus = Hasp.GetInfo(
                $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>" +
                $"<license_manager hostname =\"localhost\" >" +
                $"<hasp id=\"{haspKeyId}\" />" +
                $"</license_manager>" +
                $"</haspscope>",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                "<haspformat format=\"updateinfo\" />",
                _initializationArgs.VendorCode, ref c2V);
            TraceUtil.TraceIt($"GetC2VContent - Status [{initialStatus}]");
            return c2V;
        }

        /// <summary>
        /// Returns the C2V of the local SL keys, narrowed to one feature when featureId is
        /// positive.
        /// </summary>
        private string GetActivationC2VContent(int featureId)
        {
            var c2V = string.Empty;
            var featureScope = string.Empty;
            if (featureId > 0)
            {
                featureScope = $"<feature id=\"{featureId}\"/>";
            }

            var status = Hasp.GetInfo(
                $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>" +
                $"<license_manager hostname =\"localhost\" >" +
                $"<hasp type=\"HASP-SL\" >" +
                $"{featureScope}" +
                $"</hasp>" +
                $"</license_manager>" +
                $"</haspscope>",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                "<haspformat format=\"updateinfo\" />",
                _initializationArgs.VendorCode, ref c2V);
            TraceUtil.TraceIt("GetActivationC2VContent - FeatureScope [" + featureScope + "]");
            TraceUtil.TraceIt($"GetActivationC2VContent - Status [{status}]");
            return c2V;
        }

        /// <summary>
        /// keyType and haspID are inserted into the scope text as given. An empty haspID leaves the
        /// type element empty, so every local key of that type is covered.
        /// </summary>
        private string GetActivationC2VContentForHaspId(string haspID, string keyType)
        {
            var c2V = string.Empty;
            var scopeFormat = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>" +
                                  "<license_manager hostname =\"localhost\" >" +
                                  "<hasp type=\"" + keyType + "\" >" +
                                  "{0}" +
                                  "</hasp>" +
                                  "</license_manager>" +
                                  "</haspscope>";

            var haspIdElement = string.Empty;
            if (!string.IsNullOrEmpty(haspID))
            {
                haspIdElement = $"<hasp id=\"{haspID}\"/>";
            }

            var scope = String.Format(scopeFormat, haspIdElement);
            var status = Hasp.GetInfo(scope, "<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspformat format=\"updateinfo\" />",
                _initializationArgs.VendorCode, ref c2V);
            TraceUtil.TraceIt("GetActivationC2VContent - FeatureScope [" + haspIdElement + "]");
            TraceUtil.TraceIt($"GetActivationC2VContent - Status [{status}]");
            return c2V;
        }

        /// <summary>
        /// Non-positive ids are skipped; with none left, the scope covers every local SL key.
        /// </summary>
        private string GetActivationC2VContent(IEnumerable<int> featureIds)
        {
            var c2V = string.Empty;
            var featureScope = string.Empty;
            foreach (var featureId in featureIds)
            {
                if (featureId <= 0) continue;
                featureScope += $"<feature id=\"{featureId}\" />";
            }

            var status = Hasp.GetInfo(
                $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>" +
                $"<license_manager hostname =\"localhost\" >" +
                $"<hasp type=\"HASP-SL\" >" +
                $"{featureScope}" +
                $"</hasp>" +
                $"</license_manager>" +
                $"</haspscope>",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                "<haspformat format=\"updateinfo\" />",
                _initializationArgs.VendorCode, ref c2V);
            TraceUtil.TraceIt("GetActivationC2VContent - FeatureScope [" + featureScope + "]");
            TraceUtil.TraceIt($"GetActivationC2VContent - Status [{status}]");
            return c2V;
        }

        /// <summary>
        /// Reads the id, type and configuration of the local SL keys, with each feature's id and
        /// locked flag, as hasp_info XML.
        /// </summary>
        private string GetLockedHostDataInternal()
        {
            var c2V = string.Empty;
            var status = Hasp.GetInfo(
                "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                "<haspscope>" +
                "<license_manager hostname =\"localhost\" >" +
                "<hasp type=\"HASP-SL\" >" +
                "</hasp>" +
                "</license_manager>" +
                "</haspscope>",
                "<?xml version = \"1.0\" encoding = \"UTF-8\" ?>" +
                "<haspformat root = \"hasp_info\">" +
                "<hasp><attribute name = \"id\" />" +
                "<attribute name = \"type\" />" +
                "<attribute name = \"configuration\" />" +
                "<feature><attribute name = \"id\" />" +
                "<attribute name = \"locked\" />" +
                "</feature></hasp></haspformat>",
                _initializationArgs.VendorCode, ref c2V);
            TraceUtil.TraceIt($"GetLockedHostDataInternal - Status [{status}]");
            return c2V;
        }

        /// <summary>
        /// The same query as FindFeatures, except that each feature is written into the scope
        /// through its string form.
        /// </summary>
        private string FindFeaturesWithRange(IEnumerable<LicenseFeature> features, bool onlyLocal)
        {
            var featureList = new StringBuilder();

            if (onlyLocal) featureList.AppendFormat("<license_manager ip =\"127.0.0.1\">");

            foreach (var feature in features) featureList.AppendFormat("<feature id=\"{0}\" />", feature);

            if (onlyLocal) featureList.AppendFormat("</license_manager>");

            var scope = $"<?xml version=\"1.0\" encoding=\"UTF-8\" ?><haspscope>{featureList}</haspscope>";
            string info = null;
            var status = Hasp.GetInfo(scope,
                "<?xml version = \"1.0\" encoding=\"UTF-8\" ?><haspformat root = \"hasp_info\"><license_manager><attribute name = \"ip\"/><attribute name = \"hostname\"/><hasp><attribute name = \"id\"/><attribute name = \"type\"/><attribute name = \"configuration\"/><attribute name = \"key_model\"/><attribute name = \"rehost\"/><product><attribute name = \"id\"/><attribute name = \"name\"/><attribute name = \"detachable\"/><feature><attribute name = \"id\"/><attribute name = \"name\"/><attribute name = \"locked\"/><attribute name = \"expired\"/><attribute name = \"disabled\"/><attribute name = \"usable\"/><attribute name = \"license\"/><attribute name = \"detachable\"/><attribute name = \"vmenabled\"/><attribute name = \"concurrency\"/></feature></product></hasp></license_manager></haspformat>",
                _initializationArgs.VendorCode, ref info);
            TraceUtil.TraceIt($"Find Features With Range - Status [{status}]");
            return info;
        }

        private string FindFeatures(bool onlyLocal)
        {
            // An empty id list gives an empty scope, which is the full listing.
            return FindFeatures(new List<int>(), onlyLocal);
        }

        private static IEnumerable<int> GetFeaturesFromProducts(IEnumerable<LicenseProduct> products)
        {
            // Ids of all features across the products, with duplicates removed.
            return (from licenseFeature in products.SelectMany(x => x.Features) select licenseFeature.Id).Distinct().ToList();
        }

        /// <summary>
        /// For each stored session, asks for session info holding only the key id, reads
        /// hasp_info/hasp/id, and returns the distinct ids.
        /// </summary>
        public IEnumerable<string> GetAllLoggedInContainers()
        {
            var result = new List<string>();
            foreach (var item in _loggedInFeatures.Values)
            {
                var sessionInfo = string.Empty;
                item.GetSessionInfo("<haspformat><hasp><element name=\"id\" /></hasp></haspformat>",
                    ref sessionInfo);

                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(sessionInfo);
                // XmlNode indexers return null for a missing element, so session info without that
                // path throws here and ends the whole listing.
                result.Add(xmlDoc["hasp_info"]["hasp"]["id"].InnerText.Trim());
            }

            return result.Distinct();
        }

        public void Dispose()
        {
            // Suppresses finalization, then logs out and disposes the sessions through
            // Dispose(true).
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// First logs out every non-null session. Only when disposing does it also dispose each
        /// session and clear the map. _loggedInProducts is left as it is.
        /// </summary>
        private void Dispose(bool disposing)
        {
            foreach (var session in _loggedInFeatures.Values.Where(session => session != null))
            {
                session.Logout();
            }

            if (!disposing) return;

            foreach (var session in _loggedInFeatures.Values)
            {
                session.Dispose();
            }

            _loggedInFeatures.Clear();
        }
    }
}
