using System;
using System.Linq;
using Grpc.Core;
using Microsoft.Extensions.DependencyInjection;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.Core.SavedLogin;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Persistence.Repositories;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.Server;
using Xunit;
using ToApp = Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Tests.Server
{
    /// <summary>LicensingAPI, as a licensed application calls it, on the licence runtime stand-in that holds no key.</summary>
    [Collection(ServiceCollection.Name)]
    public class LicensingApiTests
    {
        private static readonly LicenseFeatureRequest Feature = new LicenseFeatureRequest { MinId = 1, Id = 1, MaxId = 1 };
        private static readonly LicenseProductMessage Product = new LicenseProductMessage { Id = 10, Name = "Product", Features = { Feature } };

        private readonly LicensingAPI.LicensingAPIClient _client = ClientFactory.CreateClient();
        private readonly Metadata _app = new Metadata { { "velnonor-client-id", Guid.NewGuid().ToString() } };
        private readonly ServiceFixture _service;

        public LicensingApiTests(ServiceFixture service)
        {
            _service = service;
        }

        private void Initialize()
        {
            var reply = _client.Initialize(new InitializeRequest {
                ApplicationArguments = new ApplicationArgumentsRequest { ApplicationName = "Tests", ApplicationVersion = "1.0", ApplicationCode = "1" },
                ServerArguments = new ServerArgumentsRequest { VendorCodeType = VendorCodeEnum.Velnonor },
                LicenseOptions = new LicenseOptionsRequest()
            }, _app);
            Assert.Equal(InitializeStatus.InitializationOk, reply.Status);
        }

        [Fact]
        public void LoginIsRefusedWithTheNotLoggedInState()
        {
            Initialize();

            var features = _client.LoginAllFeatures(new LoginAllFeaturesRequest { Features = { Feature } }, _app);
            Assert.Equal(FeatureLoginEnum.FeatureLoginNone, features.Result);
            Assert.Equal(UiStatusEnum.RunningOrNotNeeded, features.UiStatus);

            var product = _client.LoginAnyProduct(new LoginAnyProductRequest { Products = { Product } }, _app);
            Assert.False(product.Success);
            Assert.Equal(LicenseStatusEnum.LicenseStatusInvalid, product.Product.LicenseStatus);
            Assert.Equal(UiStatusEnum.RunningOrNotNeeded, product.UiStatus);

            Assert.False(_client.IsFeatureLoggedIn(new IsFeatureLoggedInRequest { Feature = Feature }, _app).IsLoggedIn);
            var loggedIn = _client.IsProductLoggedIn(new IsProductLoggedInRequest { Product = Product }, _app).LoggedInResult;
            Assert.Equal(LoginStateEnum.NotLoggedIn, loggedIn.State);
            Assert.Equal(new[] { 1 }, loggedIn.NotLoggedInFeatureIds);

            _client.Shutdown(new ShutdownRequest(), _app);
        }

        [Fact]
        public void LogoutsSucceedAndASavedLoginIsForgotten()
        {
            Initialize();
            var query = new[] { new LicenseFeature(1, 1) };
            _service.Host.Services.GetRequiredService<IRepositoryFactory>().CreateSavedLoginRepository().Save(new SavedLoginSelection {
                SelectedHaspId = "404", SelectedProductId = 10,
                LoginQuery = new SavedLoginQuery { LoginAllFeaturesQuery = query, SelectedProduct = new LicenseProduct(10, "Product", false, query.ToList()) }
            });

            Assert.True(_client.LogoutAllFeatures(new LogoutAllFeaturesRequest { Features = { Feature } }, _app).Success);
            Assert.True(_client.LogoutAllProducts(new LogoutAllProductsRequest { Products = { Product } }, _app).Success);
            Assert.True(_client.LogoutAll(new LogoutAllRequest(), _app).Success);
            Assert.True(_client.ForgetLoginAllFeaturesPreference(new ForgetLoginAllFeaturesPreferenceRequest { Features = { Feature } }, _app).Removed);
            Assert.False(_client.ForgetLoginAnyProductPreference(new ForgetLoginAnyProductPreferenceRequest { Products = { Product } }, _app).Removed);

            _client.Shutdown(new ShutdownRequest(), _app);
            Assert.False(_client.LogoutAll(new LogoutAllRequest(), _app).Success);
        }

        [Fact]
        public void ShowManagerIsRelayedToTheLicenseManager()
        {
            var reply = _client.ShowManager(new ShowManagerRequest { Page = AppPageEnum.AppPageActivation });

            Assert.True(reply.Success);
            Assert.Contains(_service.Manager.Calls.OfType<ToApp.ShowManagerRequest>(), request => request.Page == AppPageEnum.AppPageActivation);
            Assert.True(_client.IsManagerRunning(new IsManagerRunningRequest()).IsConnectedToService);
        }
    }
}
