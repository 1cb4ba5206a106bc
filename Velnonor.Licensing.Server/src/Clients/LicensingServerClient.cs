/*
 * Logs one client in and out of licenses through the Sentinel license manager, and returns login
 * outcomes inside LicensingManagerRequestResult. Both login methods take the same steps in order.
 * They return at once if the request is already logged in. If any feature is already logged in,
 * they add to that login instead of choosing a license. Otherwise they try a saved login, then
 * pick a license: automatically when exactly one unexpired candidate exists, or through the
 * selection window shown for this client id. A picked license is saved only when the user asked to
 * remember it, and disposing logs out everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AutoMapper;

using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Persistence.Repositories;
using Velnonor.Licensing.Sentinel.Managers;
using Velnonor.Licensing.Server.Managers;
using Velnonor.Licensing.Server.Models;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Licensing.Server.Clients
{
    internal sealed class LicensingServerClient : ILicensingServerClient
    {
        /// <summary>
        /// Passed unchanged to every LoginFeatures and LoginProduct call made by this client.
        /// </summary>
        private readonly FeatureOccupationStrategy _featureOccupationStrategy;

        private readonly ISentinelLicenseManager _licenseManager;
        /// <summary>
        /// Used only when a remembered login is saved.
        /// </summary>
        private readonly IReadonlyLicenseManager _readonlyLicenseManager;
        /// <summary>
        /// Shows the license selection window; _clientId tells it which client is asking.
        /// </summary>
        private readonly ILicensingManagerUi _licensingUi;
        /// <summary>
        /// Each login or forget call creates its own saved-login repository from this factory.
        /// </summary>
        private readonly IRepositoryFactory _repositoryFactory;

        private readonly IMapper _mapper;

        private readonly Guid _clientId;

        public LicensingServerClient(FeatureOccupationStrategy featureStrategy,
                                     ISentinelLicenseManager licenseManager,
                                     IReadonlyLicenseManager readonlyLicenseManager,
                                     ILicensingManagerUi licensingUi,
                                     IRepositoryFactory repositoryFactory,
                                     IMapper mapper,
                                     Guid clientId)
        {
            _featureOccupationStrategy = featureStrategy;
            _licenseManager = licenseManager;
            _readonlyLicenseManager = readonlyLicenseManager;
            _licensingUi = licensingUi;
            _repositoryFactory = repositoryFactory;
            _mapper = mapper;

            _clientId = clientId;
        }

        public bool AreAllFeaturesLoggedIn(IEnumerable<LicenseFeature> licenseFeatures) =>
            _licenseManager.AreAllFeaturesLoggedIn(licenseFeatures);

        public LoggedInResult IsProductLoggedIn(LicenseProduct licenseProduct) =>
            _licenseManager.IsProductLoggedIn(licenseProduct);

        /// <summary>
        /// Exceptions from the two status calls before the try reach the caller directly; from the
        /// try onward they are returned inside the result instead.
        /// </summary>
        public LicensingManagerRequestResult<FeatureLoginResult> LoginAllFeatures(IEnumerable<LicenseFeature> licenseFeatures)
        {
            LoginLicenseResult status = _licenseManager.GetLoginStatus(licenseFeatures);

            if (status.LoginStatus == LoginState.LoggedIn)
            {
                return new LicensingManagerRequestResult<FeatureLoginResult>(FeatureLoginResult.Success);
            }

            // When something is already logged in, the requested features are added to that login,
            // and saved logins and the selection window are skipped.
            if (_licenseManager.HasAnyLoggedInFeatures())
            {
                LoginLicenseResult additionalLoginStatus = _licenseManager.LoginAdditionalFeatures(licenseFeatures);

                return new LicensingManagerRequestResult<FeatureLoginResult>(_mapper.Map<FeatureLoginResult>(additionalLoginStatus.LoginStatus));
            }

            try
            {
                ISavedLoginRepository savedLoginRepo = _repositoryFactory.CreateSavedLoginRepository();

                SimpleLicenseProduct savedLogin = SavedLoginManager.GetSavedLogin(savedLoginRepo, licenseFeatures);

                if (savedLogin != null)
                {
                    LoginLicenseResult loginResult = _licenseManager.LoginFeatures(savedLogin.LicenseId,
                                                                                   savedLogin.LicenseProductId,
                                                                                   licenseFeatures,
                                                                                   _featureOccupationStrategy);

                    // A saved login that no longer works is not returned as a failure; control
                    // falls through to choosing a license again.
                    if (loginResult.Success)
                    {
                        return new LicensingManagerRequestResult<FeatureLoginResult>(_mapper.Map<FeatureLoginResult>(loginResult.LoginStatus));
                    }
                }

                IEnumerable<SimpleLicenseProduct> originalProducts = _licenseManager.GetProductsContainingFeatures(licenseFeatures);

                var selectResult = SelectLicenseToLogin(originalProducts);

                // Null when the window was not running, was cancelled or returned no product; the
                // UI status goes back with FeatureLoginResult.None.
                if (selectResult.selectedProduct == null)
                {
                    Log.For(this).Information("No product selected");

                    return new LicensingManagerRequestResult<FeatureLoginResult>(FeatureLoginResult.None, selectResult.status);
                }

                LoginLicenseResult result = _licenseManager.LoginFeatures(selectResult.selectedProduct.LicenseId,
                                                                          selectResult.selectedProduct.LicenseProductId,
                                                                          licenseFeatures,
                                                                          _featureOccupationStrategy);

                // An automatic single-candidate pick has rememberLogin false, so only a choice the
                // user marked to remember is stored.
                if (result.Success && selectResult.rememberLogin)
                {
                    SavedLoginManager.SaveLoginFor(savedLoginRepo, _readonlyLicenseManager, licenseFeatures, selectResult.selectedProduct);
                }

                return new LicensingManagerRequestResult<FeatureLoginResult>(_mapper.Map<FeatureLoginResult>(result.LoginStatus), selectResult.status);
            }
            catch (Exception ex)
            {
                return new LicensingManagerRequestResult<FeatureLoginResult>(ex);
            }
        }

        public LicensingManagerRequestResult<LoginLicenseResult> LoginAnyProduct(IEnumerable<LicenseProduct> licenseProducts)
        {
            LoginLicenseResult status = _licenseManager.GetLoginStatus(licenseProducts);

            if (status.LoginStatus == LoginState.LoggedIn)
            {
              return new LicensingManagerRequestResult<LoginLicenseResult>(status);
            }

            // Tries each requested product's features as additional features until one product
            // reports LoggedIn.
            if (_licenseManager.HasAnyLoggedInFeatures())
            {
                // Products with the most features are tried first. For example, products with 5, 3
                // and 2 features are tried in that order, and the loop stops at the first
                // LoggedIn.
                var originalProducts = licenseProducts.OrderByDescending(licProd => licProd.Features.Count);

                var result = new LoginLicenseResult(LoginState.NotLoggedIn, 0, 0, null);

                foreach (var product in originalProducts)
                {
                    result = _licenseManager.LoginAdditionalFeatures(product.Features);

                    if (result.LoginStatus == LoginState.LoggedIn)
                    {
                        break;
                    }
                }

                // If no product logged in, this holds the last attempt's result; with an empty
                // product list it is the NotLoggedIn placeholder above.
                return new LicensingManagerRequestResult<LoginLicenseResult>(result);
            }

            try
            {
                ISavedLoginRepository savedLoginRepo = _repositoryFactory.CreateSavedLoginRepository();

                // Get an option from the saved logins.
                (SimpleLicenseProduct savedLogin, LicenseProduct product) = SavedLoginManager.GetSavedLogin(savedLoginRepo, licenseProducts);

                // Both parts are needed, because the login must be made for a specific requested
                // product as well as the saved license.
                if ((savedLogin != null) && (product != null))
                {
                    LoginLicenseResult loginResult = _licenseManager.LoginProduct(savedLogin.LicenseId,
                                                                                  savedLogin.LicenseProductId,
                                                                                  product,
                                                                                  _featureOccupationStrategy);

                    if (loginResult.Success)
                    {
                        return new LicensingManagerRequestResult<LoginLicenseResult>(loginResult);
                    }
                }

                var selectResult = SelectProductToLogin(licenseProducts);

                // Null either when no license was picked or when the picked license maps to none
                // of the requested products.
                if (selectResult.product == null)
                {
                    Log.For(this).Information("No product selected");

                    return new LicensingManagerRequestResult<LoginLicenseResult>(new LoginLicenseResult(LoginState.NotLoggedIn, 0, 0, null), selectResult.status);
                }

                LoginLicenseResult result = _licenseManager.LoginProduct(selectResult.selectedProduct.LicenseId,
                                                                         selectResult.selectedProduct.LicenseProductId,
                                                                         selectResult.product,
                                                                         _featureOccupationStrategy);

                if (result.Success && selectResult.rememberLogin)
                {
                    SavedLoginManager.SaveLoginFor(savedLoginRepo,
                                                   _readonlyLicenseManager,
                                                   licenseProducts,
                                                   selectResult.selectedProduct,
                                                   selectResult.product);
                }

                return new LicensingManagerRequestResult<LoginLicenseResult>(result, selectResult.status);
            }
            catch (Exception ex)
            {
                return new LicensingManagerRequestResult<LoginLicenseResult>(ex);
            }
        }

        public bool LogoutAllFeatures(IEnumerable<LicenseFeature> features)
        {
            return _licenseManager.LogoutAllFeatures(features);
        }

        public bool LogoutAllProducts(IEnumerable<LicenseProduct> products)
        {
            return _licenseManager.LogoutAllProducts(products);
        }

        public bool LogoutAll() => _licenseManager.LogoutAll();

        private (SimpleLicenseProduct selectedProduct, LicenseProduct product, bool rememberLogin, UiStatusEnum status) SelectProductToLogin(IEnumerable<LicenseProduct> licenseProducts)
        {
            List<SimpleLicenseProduct> foundProductsToLoginWith = new List<SimpleLicenseProduct>();
            // Maps each license (LicenseId, LicenseProductId) to the requested product that will
            // be logged in with it.
            Dictionary<(string, int), LicenseProduct> productByLicenseKey = new Dictionary<(string, int), LicenseProduct>();

            foreach (var licenseProduct in licenseProducts)
            {
                var productsToLoginWith = _licenseManager.GetProductsContainingFeatures(licenseProduct.Features);
                foundProductsToLoginWith.AddRange(productsToLoginWith);
                foreach (var simplelicense in productsToLoginWith)
                {
                    var key = (simplelicense.LicenseId, simplelicense.LicenseProductId);
                    // Keeps the requested product with the most features for each license. If
                    // products of 3 and 5 features both match a license, the 5-feature one wins.
                    // On equal counts the first one seen stays, because the test is strict.
                    if (!productByLicenseKey.TryGetValue(key, out var existingProduct) ||
                        licenseProduct.Features.Count > existingProduct.Features.Count)
                    {
                        productByLicenseKey[key] = licenseProduct;
                    }
                }
            }

            // Counted before Distinct, so a license found for several requested products is
            // counted once per product.
            Log.For(this).Information("Products available [{count}]", foundProductsToLoginWith.Count);

           var result = SelectLicenseToLogin(foundProductsToLoginWith.Distinct());

            if (result.selectedProduct != null)
            {
                // The window may return any listed license, so the requested product is looked up
                // afterwards; if the license is not a key, the product stays null.
                result.product = productByLicenseKey.GetValueOrDefault((result.selectedProduct.LicenseId, result.selectedProduct.LicenseProductId));
                return result;
            }
            return result;
        }

        private (SimpleLicenseProduct selectedProduct, LicenseProduct product, bool rememberLogin, UiStatusEnum status) SelectLicenseToLogin(IEnumerable<SimpleLicenseProduct> productsToSelect)
        {
            var licenseInformation = new SelectProductToLoginResult();

            // With zero candidates, several candidates, or one expired candidate, the selection
            // window is shown instead; an empty list still opens the window.
            if (productsToSelect.Count() == 1)
            {
                if (productsToSelect.All(simpleLicenseProduct => !simpleLicenseProduct.IsExpired))
                {
                    licenseInformation.selectedProduct = productsToSelect.First();
                    // Automatic picks are never remembered.
                    licenseInformation.rememberLogin = false;
                    return (licenseInformation.selectedProduct, null, licenseInformation.rememberLogin, licenseInformation.status);
                }
            }

            // Multiple Products Available
            var request = new ShowLicenseSelectionWindowRequest();
            request.LicenseProduct.AddRange(_mapper.Map<IEnumerable<SimpleLicenseProductMsg>>(productsToSelect));

            var uiResult = _licensingUi.ShowLicenseSelectionWindow(request, _clientId);
            ShowLicenseSelectionWindowReply reply = uiResult.Result;

            licenseInformation.status = uiResult.UiStatus;

            // Nothing is selected here; the returned status lets the caller see that the UI was
            // unavailable.
            if (uiResult.UiStatus == UiStatusEnum.NotRunning)
            {
                Log.For(this).Error("Licensing Manager is not running, unable to show UI for license selection");
                return (licenseInformation.selectedProduct, null, licenseInformation.rememberLogin, licenseInformation.status);
            }

            // Both Success and a selected product are required; a reply with Success but no
            // product falls through to the default below.
            if (reply is { Success: true } && reply.SelectedLicenseProduct != null)
            {
                licenseInformation.selectedProduct = _mapper.Map<SimpleLicenseProduct>(reply.SelectedLicenseProduct);
                licenseInformation.rememberLogin = reply.RememberLogin;

                return (licenseInformation.selectedProduct, null, licenseInformation.rememberLogin, licenseInformation.status);
            }

            // The default tuple has a null product, rememberLogin false and the enum's default
            // status.
            return default;
        }

        public bool ForgetLoginAllFeaturesPreference(IEnumerable<LicenseFeature> licenseFeatures)
        {
            ISavedLoginRepository savedLoginRepo = _repositoryFactory.CreateSavedLoginRepository();

            return SavedLoginManager.RemoveSavedLoginFor(savedLoginRepo, licenseFeatures);
        }

        public bool ForgetLoginAnyProductPreference(IEnumerable<LicenseProduct> licenseProducts)
        {
            ISavedLoginRepository savedLoginRepo = _repositoryFactory.CreateSavedLoginRepository();

            return SavedLoginManager.RemoveSavedLoginFor(savedLoginRepo, licenseProducts);
        }

        public void Dispose()
        {
            // Releases every login held through this client, so logins do not outlive it.
            LogoutAll();
        }

        /// <summary>
        /// Scratch holder used while building SelectLicenseToLogin's tuple. That method always
        /// returns null for the product, and SelectProductToLogin fills the product in afterwards.
        /// </summary>
        private struct SelectProductToLoginResult
        {
            public SimpleLicenseProduct selectedProduct { get; set; }
            public LicenseProduct product { get; set; }
            public bool rememberLogin { get; set; }
            public UiStatusEnum status {  get; set; }
        }
    }
}
