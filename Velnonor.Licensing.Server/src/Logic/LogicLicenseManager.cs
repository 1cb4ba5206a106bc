/*
 * Coordinates license work on this machine between the local license manager, the Sentinel
 * configuration manager and the remote licensing service. Read and admin operations are passed
 * straight through. Update and activation gather C2V content locally, send it to the service
 * through LicenseServerApi, and apply the returned V2C data through
 * IReadonlyLicenseManager.ApplyV2C. UpdateLicenseContainers reports one status per container.
 * ActivateProductKey tries vendor codes in turn and stops at the first success, blocking on the
 * asynchronous service call.
 */
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.ApiModels;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Helpers;
using VendorCodesMapper = Velnonor.Licensing.Sentinel.Helpers.VendorCodesMapper;
using Velnonor.Licensing.Sentinel.Managers;
using ISentinelConfigurationManager = Velnonor.Licensing.Sentinel.Managers.ISentinelConfigurationManager;
using Velnonor.Licensing.Sentinel.Model;
using Velnonor.Licensing.Server.Models;

namespace Velnonor.Licensing.Server.Logic;

public class LogicLicenseManager : ILogicLicenseManager
{
    private readonly IReadonlyLicenseManager _readonlyLicenseManager;
    private readonly ISentinelConfigurationManager _sentinelConfigurationManager;
    private readonly LicenseServerApi _serverApi;

    public LogicLicenseManager(IReadonlyLicenseManager readonlyLicenseManager, ISentinelConfigurationManager sentinelConfigurationManager, IApiCallClient apiCallClient)
    {
        _readonlyLicenseManager = readonlyLicenseManager;
        _sentinelConfigurationManager = sentinelConfigurationManager;
        _serverApi = new LicenseServerApi(apiCallClient); 
    }

    public IEnumerable<LicenseModel> GetLicensesInfo()
    {
        return _readonlyLicenseManager.GetLicensesInfo();
    }

    public async Task<List<LicenseUpdateResultModel>> UpdateLicenseContainers(IEnumerable<LicenseModel> containers)
    {
        var results = new List<LicenseUpdateResultModel>();
        // One args object is reused for every container; only HostKeyData is overwritten before
        // each awaited call.
        var updateArgs = new LicenseUpdateArgs
        {
                AppVersion = "", 
        };
        
        foreach (var licenseContainer in containers)
        {
            // Containers on another host are reported RemoteNotUpdatable without any service call;
            // the name match ignores case.
            if (!licenseContainer.HostName.Equals(EnvironmentHelper.MachineName, StringComparison.InvariantCultureIgnoreCase))
            {
                results.Add(new LicenseUpdateResultModel { Id = licenseContainer.Id, Status = LicenseUpdateResultStatus.RemoteNotUpdatable });
                continue;
            }

            // If no vendor code yields C2V content, the container cannot be described to the
            // service and is reported as Error.
            updateArgs.HostKeyData = GetHostKeyDataForUpdate(licenseContainer);
            if (string.IsNullOrEmpty(updateArgs.HostKeyData))
            {
                results.Add(new LicenseUpdateResultModel { Id = licenseContainer.Id, Status = LicenseUpdateResultStatus.Error });
                continue;
            }

            // Null here covers network failures, non-success statuses and malformed bodies, all of
            // which LicenseServerApi has already logged.
            var updateResult = await _serverApi.UpdateLicenseAsync(updateArgs);

            if (updateResult is null)
            {
                results.Add(new LicenseUpdateResultModel { Id = licenseContainer.Id, Status = LicenseUpdateResultStatus.Error });
                continue;
            }

            // Status stays Error unless a check below changes it. For example, a Success result
            // whose DataToApply is null is still reported as Error.
            var status = LicenseUpdateResultStatus.Error;

            if (updateResult.ResultStatus == LicenseApiResultStatus.Success && updateResult.DataToApply is not null)
            {
                var success = false;
                // Every returned V2C is applied; one successful apply is enough to report
                // UpdateApplied, otherwise NoUpdates.
                for (int v2cContentIndex = 0; v2cContentIndex < updateResult.DataToApply.Length; v2cContentIndex++)
                {
                    var v2cContent = updateResult.DataToApply[v2cContentIndex];
                    var updatedLicenseData = _readonlyLicenseManager.ApplyV2C(v2cContent);
                    // With an empty DataToApply array the loop never runs and the status becomes
                    // NoUpdates.
                    success |= (updatedLicenseData.UpdateStatus == LicenseUpdateResultStatus.UpdateApplied);
                }

                status = success? LicenseUpdateResultStatus.UpdateApplied: LicenseUpdateResultStatus.NoUpdates;
            }

            // Only this system message maps to NotSupported; any other failure stays
            // Error.
            if (updateResult.ResultStatus == LicenseApiResultStatus.Fail && updateResult.SystemMessage == "ERR_KEY_NOT_SUPPORTED")
            {
                // This is checked after the success branch, but the two conditions need different
                // ResultStatus values, so at most one of them applies.
                status = LicenseUpdateResultStatus.NotSupported;
            }
        
            results.Add(new LicenseUpdateResultModel { Id = licenseContainer.Id, Status = status });
        }

        return results;
    }

    private string? GetHostKeyDataForUpdate(LicenseModel licenseContainer)
    {
        // Vendor codes are tried in the collection's enumeration order. The first non-blank C2V is
        // used and the remaining vendors are not queried.
        foreach (var vendor in _readonlyLicenseManager.VendorCodes)
        {
            var c2VContent = _readonlyLicenseManager.GetActivationC2VContentForContainerId(vendor.Key, licenseContainer.Id, licenseContainer.Type);
            if(!string.IsNullOrWhiteSpace(c2VContent))
            {
                return c2VContent;
            }
        }

        return null;
    }
    
    public IEnumerable<LicenseModel> GetRehostableKeys()
    {
        return _readonlyLicenseManager.GetRehostableKeys();
    }

    public KeyTransferResult? TransferKey(string keyID)
    {
        // If there is any confusion, this is where transfer V2C is created
        var license = _readonlyLicenseManager.GetLicensesInfo(keyID);
        if (license is not null)
        {
            // The transfer V2C uses the vendor code found by the license's VendorId and is applied
            // locally at once. The same V2C is also returned in V2CRecoverFile beside the apply
            // outcome.
            var v2CRecoverFile = _readonlyLicenseManager.GetTransferInfo(keyID, _readonlyLicenseManager.VendorCodes[license.VendorId], "");

            var result = _readonlyLicenseManager.ApplyV2C(v2CRecoverFile);
            var keyTransferResult = new KeyTransferResult(result.Message, result.Success, string.Empty, result.Status);
            keyTransferResult.V2CRecoverFile = v2CRecoverFile;

            return keyTransferResult;
        }

        // Null means no license matched the given key ID, so no transfer was attempted.
        return null;
    }

    public bool ActivateProductKey(string productKey)
    {
        var anyActivationSuccessful = false;
        // Enum.GetValues lists values sorted by their underlying numbers, so lower-valued vendor
        // codes are tried first.
        foreach (VendorCodeType vendorCode in Enum.GetValues(typeof(VendorCodeType)))
        {
            string vendorId = VendorCodesMapper.GetVendorCodeId(vendorCode);
            if (ActivateProductKeyByVendorId(productKey, vendorId))
            {
                anyActivationSuccessful = true;
                break;
            }
        }

        return anyActivationSuccessful;
    }

    public SentinelStatus HeartBeat()
    {
        return _readonlyLicenseManager.HeartBeat();
    }

    public AdminApiResponse<XmlAdminConfig> GetConfiguration()
    {
        return _sentinelConfigurationManager.GetConfiguration();
    }

    public AdminApiResponse<bool> AddServerAddress(string server)
    {
        return _sentinelConfigurationManager.AddServerAddress(server);
    }

    public AdminApiResponse<bool> SetServerAddresses(IEnumerable<string> hosts)
    {
        return _sentinelConfigurationManager.SetServerAddresses(hosts);
    }

    public AdminApiResponse<bool> AddAccessRestriction(string host, bool allow)
    {
        return _sentinelConfigurationManager.AddAccessRestriction(host, allow);
    }

    public AdminApiResponse<bool> SetAccessRestrictionAddresses(IEnumerable<string> restrictions)
    {
        return _sentinelConfigurationManager.SetAccessRestrictions(restrictions);
    }

    public AdminApiResponse<bool> EnableAccessToRemoteHost(Boolean enable)
    {
        return _sentinelConfigurationManager.EnableAccessToRemoteHost(enable);
    }

    public AdminApiResponse<bool> EnableAccessFromRemoteClient(RemoteAccess access)
    {
        return _sentinelConfigurationManager.EnableAccessFromRemoteClient(access);
    }

    private bool ActivateProductKeyByVendorId(string productKey, string vendorId)
    {
        // Only one fingerprint, for the given vendor, is sent, although the request field takes an
        // array.
        var c2vContents = new[] { _readonlyLicenseManager.GetFingerprint(vendorId) };
        var result = RequestActivation(productKey, c2vContents.ToArray());
        // A null result, a non-Success status or empty V2C data each count as failure for this
        // vendor, so the caller moves on to the next one.
        if (result is null || (result.ResultStatus != LicenseApiResultStatus.Success) || string.IsNullOrEmpty(result.DataToApply))
        {
            return false;
        }

        var actResult = _readonlyLicenseManager.ApplyV2C(result.DataToApply);
        return actResult.Success;
    }

    /// <summary>
    /// Created once when the type is initialised and shared by all instances, so every activation
    /// request carries the same ServerGuid.
    /// </summary>
    private static readonly Guid _guid = Guid.NewGuid();

    private LicenseActivationResult? RequestActivation(string productKey, string[] c2vContents)
    {
        var args = new LicenseActivationArgsV2
        {
                ProductKey = productKey,
                AppVersion = I18n.Properties.Resources.General_LicenseManager,
                FeatureId = "",
                HostKeyDatas = c2vContents,
                ServerGuid = _guid.ToString(),
        };

        // Blocks the calling thread until the asynchronous activation finishes, because this
        // method and its callers are synchronous.
        return _serverApi.ActivateLicenseAsync(args).Result;
    }
}
