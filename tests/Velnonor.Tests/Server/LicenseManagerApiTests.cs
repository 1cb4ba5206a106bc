using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Persistence.Repositories;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.ServerToApp;
using Xunit;
using Status = Velnonor.Licensing.Service.Library.ServerToApp.LicenseUpdateStatusEnum;

namespace Velnonor.Tests.Server
{
    /// <summary>
    /// LicensingAppToServerAPI, as the License Manager calls it, and the background jobs it sees:
    /// the licence runtime stand-in holds no key and refuses every update and transfer; the online
    /// activation server is not reachable.
    /// </summary>
    [Collection(ServiceCollection.Name)]
    public class LicenseManagerApiTests
    {
        private readonly LicensingAppToServerAPI.LicensingAppToServerAPIClient _ui = ClientFactory.CreateUiClient();
        private readonly ServiceFixture _service;

        public LicenseManagerApiTests(ServiceFixture service)
        {
            _service = service;
        }

        [Fact]
        public void MonitorSendsTheDriverStatusOfTheEmptyKeyStore()
        {
            Assert.True(_ui.Initialize(new InitializeRequest()).Status);
            Assert.True(_ui.HeartBeat(new HeartBeatRequest()).Status);

            Assert.True(_service.Manager.WaitFor<DriverStatusRequest>(status => status.IsAlive && status.AreLicensesInitialized));
            var list = _ui.GetLicensesList(new GetLicensesListRequest());
            Assert.True(list.AreLicensesInitialized);
            Assert.Empty(list.Licenses);

            _ui.Shutdown(new ShutdownRequest());
        }

        [Fact]
        public void AutoUpdateRecordsTheDayItRan()
        {
            var settings = _service.Host.Services.GetRequiredService<IRepositoryFactory>().CreateSettingsRepository().GetServiceSettings();

            Assert.Equal(DateTime.UtcNow.Date, settings.LastAutoUpdateDate.Date);
        }

        [Fact]
        public void UpdateOfAContainerNotHeldEndsInErrorAndIsReportedToTheLicenseManager()
        {
            var container = new LicenseMsg { Id = "404" };
            var reply = _ui.UpdateLicences(new UpdateLicencesRequest { LicenseContainers = { container, container } },
                deadline: DateTime.UtcNow.AddSeconds(30));

            var result = Assert.Single(reply.Results);
            Assert.Equal(("404", UpdateResultEnum.UpdateError), (result.Id, result.Result));
            // The repeated id may be queued again once the first update has begun: the same states, once more.
            var states = _service.Manager.Calls.OfType<LicenseStatusChangedRequest>().Where(r => r.LicenseId == "404").Select(r => r.Status);
            Assert.True(states.ToHashSet().SetEquals(new[] { Status.LicenseStatusUpdateQueued, Status.LicenseStatusUpdating, Status.LicenseStatusReady }));
            Assert.Contains(_service.Manager.Calls.OfType<LicenseUpdateResultRequest>(), r => r.LicenseId == "404" && r.Result == UpdateResultEnum.UpdateError);

            var fromFile = _ui.UpdateLicenceFromFile(new UpdateLicenceFromFileRequest { V2CContent = "<hasp_info/>" });
            Assert.Equal(UpdateResultEnum.UpdateError, Assert.Single(fromFile.Results).Result);
        }

        [Fact]
        public void ActivationOfAnEmptyProductKeyFails()
        {
            Assert.False(_ui.ActivateProductKey(new ActivateProductKeyRequest { ProductKey = string.Empty }).Success);
        }

        [Fact]
        public void TransferDetachAndReturnOfAnUnknownContainerAreRefused()
        {
            var transfer = _ui.TransferHaspKey(new TransferHaspKeyRequest { HaspId = "404" });
            Assert.False(transfer.Success);
            Assert.Empty(transfer.V2CRecoverFile);

            var detach = _ui.DetachHaspKey(new DetachHaspKeyRequest { ProductId = 10, Duration = 7, ContainerId = "404" });
            Assert.Equal((false, Resources.Detach_Failure), (detach.Success, detach.Message));

            var giveBack = _ui.ReturnHaspKey(new ReturnHaspKeyRequest { ContainerId = "404" });
            Assert.Equal((false, Resources.Detach_Return_Blocked), (giveBack.Success, giveBack.Message));
        }

        [Fact]
        public void HostDataComesFromTheLocalLicenceManager()
        {
            var vendor = VendorCodesMapper.GetVendorCodeId(VendorCodeType.VELNONOR);
            var fingerprint = _ui.GetFingerprintContent(new GetFingerprintContentRequest { Vendorkey = vendor });
            Assert.True(fingerprint.Success);
            Assert.Contains("<host_fingerprint", fingerprint.Content);

            var c2v = _ui.GetC2VContent(new GetC2VContentRequest { Key = "404" });
            Assert.Equal((true, string.Empty), (c2v.Success, c2v.FileContent));
        }

        [Fact]
        public void ServerAddressesAreReadBack()
        {
            var before = _ui.GetConfiguration(new GetConfigurationRequest());
            try {
                var added = _ui.AddServerAddress(new AddServerAddressRequest { ServerAddress = "licence-server.local" });
                Assert.Equal((true, ResultCodes.Success), (added.Success, added.Result));
                Assert.Contains("licence-server.local", _ui.GetServerAddresses(new GetServerAddressesRequest()).Servers);

                Assert.Equal(ResultCodes.Success, _ui.SetServerAddresses(new SetServerAddressesRequest { Addresses = { "a.local" } }).Result);
                Assert.Equal(new[] { "a.local" }, _ui.GetServerAddresses(new GetServerAddressesRequest()).Servers);
                Assert.True(_ui.RemoveServerAddress(new RemoveServerAddressRequest { HoststoRemove = { "b.local" } }).Success);
            }
            finally {
                _ui.SetServerAddresses(new SetServerAddressesRequest { Addresses = { before.ServerAddresses } });
            }
        }

        [Fact]
        public void RemoteAccessSettingsAreReadBack()
        {
            var before = _ui.GetConfiguration(new GetConfigurationRequest());
            try {
                Assert.True(_ui.EnableRemoteAccess(new EnableRemoteAccessRequest { Enable = !before.AccessToRemoteServers }).Success);
                Assert.Equal(!before.AccessToRemoteServers, _ui.IsRemoteAccessEnabled(new IsRemoteAccessEnabledRequest()).Enabled);
                Assert.True(_ui.EnableAccessFromRemoteClient(new EnableAccessFromRemoteClientRequest { Access = AccessRestrictionMode.Split }).Success);
                Assert.Equal(AccessRestrictionMode.Split, _ui.IsAccessFromRemoteClientEnabled(new IsAccessFromRemoteClientEnabledRequest()).Access);

                Assert.True(_ui.AddAccessRestrictions(new AddAccessRestrictionsRequest { Host = "10.0.0.*", Allow = true }).Success);
                Assert.Contains("allow=10.0.0.*", _ui.GetAccessRestrictions(new GetAccessRestrictionsRequest()).Hosts);
                Assert.Equal(ResultCodes.Success, _ui.SetAccessRestrictions(new SetAccessRestrictionsRequest { AccessRestrictions = { "deny=all" } }).Result);
                Assert.Equal(new[] { "deny=all" }, _ui.GetConfiguration(new GetConfigurationRequest()).AccessRestrictions);
                // A plain host is no access restriction entry: the licence manager refuses it.
                Assert.False(_ui.RemoveAccessRestrictionAddress(new RemoveAccessRestrictionAddressRequest { HoststoRemove = { "10.0.0.*" } }).Success);
            }
            finally {
                _ui.EnableRemoteAccess(new EnableRemoteAccessRequest { Enable = before.AccessToRemoteServers });
                _ui.EnableAccessFromRemoteClient(new EnableAccessFromRemoteClientRequest { Access = before.AccessFromRemoteClients });
                _ui.SetAccessRestrictions(new SetAccessRestrictionsRequest { AccessRestrictions = { before.AccessRestrictions } });
            }
        }
    }
}
