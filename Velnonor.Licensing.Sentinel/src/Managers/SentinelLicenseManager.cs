/*
 * Logs a client into features held on Sentinel HASP keys and answers questions about what that
 * client has logged in. A login reads key information from the HASP runtime as XML through
 * GetHaspInfo, removes every product that lacks any requested feature, resolves one product scope
 * with ProductDiscoverer, and then opens one Hasp session per feature in the private LoginProduct.
 * The sessions it opens are handed to the injected login manager under this instance's client id.
 * Status, context and logout calls only delegate to that manager, and Dispose logs out and removes
 * the client.
 */
using Aladdin.HASP;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Builders;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Sentinel.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Sentinel.Managers
{
    public class SentinelLicenseManager : ISentinelLicenseManager, IDisposable
    {
        /// <summary>
        /// The same vendor code is passed to Hasp.GetInfo when key information is read and to every
        /// Hasp.Login call.
        /// </summary>
        private readonly string _vendorCode;
        private readonly ILogInManager _loginManager;
        /// <summary>
        /// Every call this instance makes to the login manager passes this id, so it decides which
        /// stored sessions the instance reads, adds to and logs out.
        /// </summary>
        private readonly Guid _clientId;
        /// <summary>
        /// Format template built once in the constructor and passed to Hasp.GetInfo on every read
        /// of key information.
        /// </summary>
        private readonly string _format;

        public SentinelLicenseManager(Guid clientId, string vendorCode, ILogInManager loginManager)
        {
            _clientId = clientId;
            _vendorCode = vendorCode;
            _loginManager = loginManager;

            // The feature attributes requested here include id, locked, expired and usable, which
            // FeatureHelper reads when it matches and validates features.
            _format = new HaspFormatBuilder("haspformat")
                .AddRoot("hasp_info")
                    .AddElement("license_manager")
                        .AddAttribute("ip")
                        .AddAttribute("hostname")
                        .AddAttribute("version")
                    .AddElement("hasp")
                        .AddAttribute("id")
                        .AddAttribute("type")
                        .AddAttribute("configuration")
                        .AddAttribute("key_model")
                        .AddAttribute("rehost")
                    .AddElement("product")
                        .AddAttribute("id")
                        .AddAttribute("name")
                        .AddAttribute("detachable")
                    .AddElement("feature")
                        .AddAttribute("id")
                        .AddAttribute("name")
                        .AddAttribute("locked")
                        .AddAttribute("expired")
                        .AddAttribute("disabled")
                        .AddAttribute("usable")
                        .AddAttribute("license")
                        .AddAttribute("detachable")
                        .AddAttribute("concurrency")
                .Build();
        }

        /// <summary>
        /// Return true si algun producto de licencia esta logueado
        /// </summary>
        /// <returns>si hay un producto logueado</returns>
        public bool HasAnyLoggedInFeatures()
        {
            return _loginManager.HasAnyLoggedInProduct(_clientId);
        }

        /// <summary>
        /// Intenta loguear un producto
        /// </summary>
        /// <param name="licenseId">hasp id</param>
        /// <param name="licenseProductId">hasp product id</param>
        /// <param name="product">licencia a loguear</param>
        /// <param name="featureStrategy">estrategia de ocupacion de features</param>
        /// <returns>resultado del login, detectar si se logueo el producto completo o parcialmente</returns>
        public LoginLicenseResult LoginProduct(string licenseId, int licenseProductId, LicenseProduct product, FeatureOccupationStrategy featureStrategy)
        {
            // The client's product id is passed on so that a full login reports it as
            // LoggedInProductId; LoginFeatures leaves it at 0.
            return Login(licenseId, licenseProductId, product.Features, featureStrategy, product.Id);
        }

        public LoginLicenseResult LoginFeatures(string licenseId, int licenseProductId, IEnumerable<LicenseFeature> features, FeatureOccupationStrategy featureStrategy)
        {
            return Login(licenseId, licenseProductId, features, featureStrategy);
        }

        /// <summary>
        /// Runs in this order: read every key, keep only products holding all requested features,
        /// find the scope for licenseId and haspProductId, log in whatever is not yet logged in,
        /// then build the result from the login manager's state for the requested features.
        /// </summary>
        private LoginLicenseResult Login(string licenseId, int haspProductId, IEnumerable<LicenseFeature> features, FeatureOccupationStrategy featureStrategy, int clientProductId = 0)
        {
            Log.For(this)
                .Information("Login Start [{licenseId}][{haspProductId}]", licenseId, haspProductId);

            // Key information is read fresh on each login, covering every connected key.
            var haspInfo = GetHaspInfo();

            // filter all not valid products
            ListFilterHelper.ApplyFilterToProducts(haspInfo, product => FeatureHelper.ProductContainsAllFeatures(product, features));

            // A null scope means no product matching licenseId and haspProductId survived the
            // filter, so a result with only default values is returned.
            var productScopeResult = ProductDiscoverer.GetProductScope(haspInfo, licenseId, haspProductId);
            if (productScopeResult == null)
            {
                Log.For(this)
                    .Warning("Empty scope");

                return new LoginLicenseResult();
            }

            // With AllProduct, every feature of the discovered product is logged in, not only the
            // requested ones. Login state is still measured against the requested features.
            var featuresToLogIn = (featureStrategy == FeatureOccupationStrategy.AllProduct)
                ? GetLicenseProductAllFeatures(productScopeResult)
                : features;

            // The check uses the requested features, not featuresToLogIn, so under AllProduct the
            // extra features do not affect whether a login is attempted.
            var loginState = _loginManager.GetLoginState(_clientId, features);
            if (loginState != LoginState.LoggedIn)
            {
                IList<LoggedInFeature> loggedInFeatures = null;
                if (loginState == LoginState.PartiallyLoggedIn)
                {
                    // When only part of the request is logged in, only the missing features are
                    // logged in and the occupation strategy is ignored.
                    var missingFeatures = _loginManager.GetMissingFeatures(_clientId, features);

                    // forceLogin is true, so a usable feature whose TimeStart does not parse as an
                    // int is still accepted.
                    loggedInFeatures = LoginProduct(productScopeResult, missingFeatures, true);
                }
                else
                {
                    loggedInFeatures = LoginProduct(productScopeResult, featuresToLogIn, true);
                }
                // LoginProduct returns null when a feature is not valid or any Hasp login fails,
                // and returns an empty list when the product holds none of the ids. In those cases
                // nothing is recorded and loginState keeps its earlier value.
                if (loggedInFeatures != null && loggedInFeatures.Any())
                {
                    var loggedInProduct = new LoggedInHaspProduct(productScopeResult, loggedInFeatures);

                    _loginManager.AddLoggedInProduct(_clientId, loggedInProduct);
                    // The state is read again because the newly added product may now cover every
                    // requested feature.
                    loginState = _loginManager.GetLoginState(_clientId, features);
                }
            }

            var result = new LoginLicenseResult
            {
                LoginStatus = loginState
            };

            // Product ids and detailed feature state are only filled in on a full login; a partial
            // login reports its status alone.
            if (loginState == LoginState.LoggedIn)
            {
                result.LoggedInProductEmsId = productScopeResult.Product.Id;
                result.LoggedInFeatures =
                    _loginManager.GetDetailedLoginState(_clientId, features);
                result.LoggedInProductId = clientProductId;
            }

            Log.For(this)
                .Information("Login End [{licenseId}][{haspProductId}][{loginStatus}]", licenseId, haspProductId, loginState);

            return result;
        }

        /// <summary>
        /// Extends the most recent login instead of searching all keys: the key id and product id
        /// come from the login manager's context, and only that key and product are read.
        /// </summary>
        public LoginLicenseResult LoginAdditionalFeatures(IEnumerable<LicenseFeature> features)
        {
            var loginState = _loginManager.GetLoginState(_clientId, features);

            var context = _loginManager.GetLoggedInContext(_clientId);

            var latestHaspId = context.Item1;
            var latestHaspProductId = context.Item2;

            var result = new LoginLicenseResult
            {
                LoginStatus = loginState,
                LoggedInProductEmsId = latestHaspProductId
            };

            // When everything is already logged in, the returned result has the same values as
            // result.
            if (loginState == LoginState.LoggedIn)
            {
                return new LoginLicenseResult
                {
                    LoginStatus = loginState,
                    LoggedInProductEmsId = latestHaspProductId
                }; 
            }

            var missingFeatures = _loginManager.GetMissingFeatures(_clientId, features);

            // Restricts the read to the key and product of the latest context.
            var scope = new HaspScopeBuilder()
                .And()
                .HaspId(latestHaspId)
                .And()
                .ProductId(latestHaspProductId.ToString())
                .Build();

            var haspInfo = GetHaspInfo(scope);

            // filter all not valid products
            ListFilterHelper.ApplyFilterToProducts(haspInfo, product => FeatureHelper.ProductContainsAllFeatures(product, features));

            var productScopeResult = ProductDiscoverer.GetProductScope(haspInfo, latestHaspId, latestHaspProductId);
            if (productScopeResult != null)
            {
                // forceLogin is false, so a usable feature whose TimeStart does not parse as an
                // int makes LoginProduct return null.
                var loggedInFeatures = LoginProduct(productScopeResult, missingFeatures, false);

                var loggedInProduct = new LoggedInHaspProduct(productScopeResult, loggedInFeatures);

                _loginManager.AddLoggedInProduct(_clientId, loggedInProduct);
            }

            // The state is recomputed whether or not a scope was found.
            result.LoginStatus = _loginManager.GetLoginState(_clientId, features);

            return result;
        }

        /// <summary>
        /// Returns true whatever the login manager's Logout reports.
        /// </summary>
        public bool LogoutAllFeatures(IEnumerable<LicenseFeature> features)
        {
            _loginManager.Logout(_clientId, features);

            return true;
        }

        public bool LogoutAllProducts(IEnumerable<LicenseProduct> products)
        {
            // Starts at true and is combined with each product's Logout result. &= evaluates both
            // sides, so every product is logged out even after a failure, and an empty list gives
            // true.
            var result = true;
            foreach (var licenseProduct in products)
            {
                result &= _loginManager.Logout(_clientId, licenseProduct.Features);
            }

            return result;
        }

        public bool LogoutAll()
        {
            _loginManager.LogoutAndRemoveClient(_clientId);

            return true;
        }

        public LoginLicenseResult GetLoginStatus(IEnumerable<LicenseFeature> features)
        {
            return new LoginLicenseResult
            {
                LoginStatus = _loginManager.GetLoginState(_clientId, features),
                LoggedInProductEmsId = _loginManager.GetLoggedInContext(_clientId).Item2,
                LoggedInFeatures = _loginManager.GetDetailedLoginState(_clientId, features)
            };
        }

        /// <summary>
        /// Reports the product with the highest login state, compared by the enum's underlying
        /// value. For example, if A is PartiallyLoggedIn and B is LoggedIn, A is taken first, B
        /// replaces it, and the loop stops. On a tie the earlier product is kept.
        /// </summary>
        public LoginLicenseResult GetLoginStatus(IEnumerable<LicenseProduct> products)
        {
            var highLoginStatus = LoginState.NotLoggedIn;
            LicenseProduct licenseProduct = null;

            foreach (var product in products)
            {
                var loginState = _loginManager.GetLoginState(_clientId, product.Features);
                if (loginState > highLoginStatus)
                {
                    highLoginStatus = loginState;
                    licenseProduct = product;
                }

                if (highLoginStatus == LoginState.LoggedIn)
                {
                    break;
                }
            }

            var result = new LoginLicenseResult
            {
                LoginStatus = highLoginStatus,
                LoggedInProductEmsId = _loginManager.GetLoggedInContext(_clientId).Item2
            };

            // If every product is NotLoggedIn, no product is chosen, so LoggedInProductId and
            // LoggedInFeatures stay unset.
            if (licenseProduct != null)
            {
                result.LoggedInProductId = licenseProduct.Id;
                result.LoggedInFeatures = _loginManager.GetDetailedLoginState(_clientId, licenseProduct.Features);
            }

            return result;
        }

        public bool AreAllFeaturesLoggedIn(IEnumerable<LicenseFeature> features)
        {
            return _loginManager.GetLoginState(_clientId, features) == LoginState.LoggedIn;
        }

        public LoggedInResult IsProductLoggedIn(LicenseProduct licenseProduct)
        {
            var loginState = _loginManager.GetLoginState(_clientId, licenseProduct.Features);

            switch (loginState)
            {
                case LoginState.LoggedIn:
                    return new LoggedInResult(licenseProduct.Features, null);
                case LoginState.NotLoggedIn:
                    return new LoggedInResult(null, licenseProduct.Features);
                case LoginState.PartiallyLoggedIn:
                default:
                    {
                        var missingFeatures = _loginManager.GetMissingFeatures(_clientId, licenseProduct.Features);

                        // The logged-in part is found with Except, which depends on how
                        // LicenseFeature instances compare for equality.
                        return new LoggedInResult(licenseProduct.Features.Except(missingFeatures), missingFeatures);
                    }
            }
        }

        /// <summary>
        /// Lee y deserializa la info de protección para todos los haps conectados.
        /// </summary>
        /// <returns>Info de protección de haps</returns>
        internal XmlHaspInfo GetHaspInfo()
        {
            // Uses a scope builder with no conditions added, unlike the key-and-product scope
            // built in LoginAdditionalFeatures.
            return GetHaspInfo(new HaspScopeBuilder().Build());
        }

        /// <summary>
        /// Lee y deserializa la info de protección para un objective id de hasp (HASP_OBJECT_POSSESSION)
        /// </summary>
        /// <returns>Info de protección de haps</returns>
        internal XmlHaspInfo GetHaspInfo(string scope)
        {
            Log.For(this)
                .Debug("GetHaspInfo Start");

            var result = string.Empty;
            // The status is only written to the debug log; the XML in result is deserialized
            // whatever it is.
            var status = Hasp.GetInfo(scope, _format, _vendorCode, ref result);

            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(result);

            // Removes products without features, keys without products and hosts without keys, so
            // later filtering and discovery see no empty branches.
            ListFilterHelper.CleanEmptyHosts(haspInfo);

            Log.For(this)
                .Debug("GetHaspInfo End, Status [{status}]", status);

            return haspInfo;
        }

        /// <summary>
        /// Busca y obtiene todos los productos que contienen al menos la lista de features
        /// </summary>
        /// <param name="features">lista de features</param>
        /// <returns>productos que contienen al menos la lista de features</returns>
        public IEnumerable<SimpleLicenseProduct> GetProductsContainingFeatures(IEnumerable<LicenseFeature> features)
        {
            // Lists products from every connected key.
            var haspInfo = GetHaspInfo();

            // filter all not valid products
            ListFilterHelper.ApplyFilterToProducts(haspInfo,
                product => FeatureHelper.ProductContainsAllFeatures(product, features) && FeatureHelper.ProductIsNotExpiredTrial(product));

            return GetProductListFromHaspInfo(haspInfo);
        }

        public IEnumerable<string> GetAllLoggedInContainers()
        {
            // Unlike most methods here, this does not pass the client id to the login manager.
            return _loginManager.GetAllLoggedInHaspIds();
        }

        public (string, int) GetLoginContext()
        {
            return _loginManager.GetLoggedInContext(_clientId);
        }

        /// <summary>
        /// Called by Dispose to end this client's sessions.
        /// </summary>
        private void LogoutAll(Guid clientId)
        {
            _loginManager.LogoutAndRemoveClient(clientId);
        }

        private static IEnumerable<LicenseFeature> GetLicenseProductAllFeatures(ProductScopeResult productScope)
        {
            return productScope.Product.Features.Select(feature => new LicenseFeature(feature.Id));
        }

        /// <summary>
        /// Expands each feature's id range into single ids. For example, MinId 10 and MaxId 12 give
        /// 10, 11 and 12, and equal ids give one id. If MaxId is below MinId, Enumerable.Range gets
        /// a negative count and throws once LoginProduct enumerates the result.
        /// </summary>
        private static IEnumerable<int> ExpandFeaturesIds(IEnumerable<LicenseFeature> features)
        {
            return features.SelectMany(feature =>
            {
                if (feature.MinId == feature.MaxId)
                {
                    return new List<int> { feature.MinId };
                }

                return Enumerable.Range(feature.MinId, feature.MaxId - feature.MinId + 1);
            });
        }

        /// <summary>
        /// All or nothing: it returns either one session for each matching feature, or null after
        /// closing any sessions it opened.
        /// </summary>
        private IList<LoggedInFeature> LoginProduct(ProductScopeResult productScopeResult,
            IEnumerable<LicenseFeature> licenseFeatures, bool forceLogin)
        {
            if ((productScopeResult == null) || (productScopeResult.Product == null))
            {
                return null;
            }

            // The ids are materialized once so that each Contains check does not expand the ranges
            // again.
            var licenseFeaturesIds = ExpandFeaturesIds(licenseFeatures).ToList();

            // Only features present on the key are kept. Requested ids the product lacks are
            // ignored, and if none match, the loop below is skipped and an empty list is returned.
            var productFeatures = productScopeResult.Product.Features
                .Where(feature => licenseFeaturesIds.Contains(feature.Id)).ToList();

            // sólo hacemos el login si TODAS son válidas
            if (productFeatures.Any(feature =>
                FeatureHelper.GetLicenseStatus(feature, forceLogin) != LicenseStatus.Valid))
                    return null;


            // Every feature has already passed GetLicenseStatus at this point, because one invalid
            // feature returns null before any Hasp login is made.
            var list = new List<LoggedInFeature>();
            foreach (var productFeature in productFeatures)
            {
                // Each feature gets its own Hasp object and therefore its own session.
                var hasp = new global::Aladdin.HASP.Hasp(HaspFeature.FromFeature(productFeature.Id));

                // The scope from discovery ties the login to the key and product that were found.
                var haspStatus = hasp.Login(_vendorCode, productScopeResult.Scope);

                if (haspStatus != HaspStatus.StatusOk)
                {
                    Log.For(this)
                        .Warning("Login failed [{status}]", haspStatus);

                    // Stops at the first failure, so the remaining features are never tried.
                    break;
                }

                list.Add(new LoggedInFeature(productScopeResult.Product.Id, hasp));
            }

            // Success requires every matched feature to have logged in.
            if (list.Count == productFeatures.Count)
            {
                return list;
            }

            // Logs out the sessions opened before the failure, so no partial set is kept.
            foreach (var feature in list)
            {
                feature.Logout();
            }

            return null;
        }

        private static IEnumerable<SimpleLicenseProduct> GetProductListFromHaspInfo(XmlHaspInfo haspInfo)
        {
            var result = new List<SimpleLicenseProduct>();

            // Flattens hosts, keys and products into one list, tagging each product with its key
            // id.
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        result.Add(SimpleLicenseProductFromXmlProduct(hostKey.Id, product));
                    }
                }
            }

            return result;
        }

        private static SimpleLicenseProduct SimpleLicenseProductFromXmlProduct(string hostKeyId, XmlProduct product)
        {
            // A product is marked expired when any one of its features is expired.
            var isExpired = product.Features.Any(feature => feature.Expired);

            // Only the key id, product id and expiry are taken from the key; the other arguments
            // are fixed nulls and false.
            return new SimpleLicenseProduct(hostKeyId, null, product.Id, null, false, null, isExpired, false);
        }

        public void Dispose()
        {
            // Ends every session stored for this client and removes the client from the login
            // manager.
            LogoutAll(_clientId);
        }
    }
}
