/*
 * Connects local key access, through an IReadonlyLicenseManager, with a remote license server,
 * through LicenseServerApi. Reads such as the license list, rehostable keys and the heartbeat go
 * straight to the local manager. Updates and activations build C2V data locally, send it to the
 * server, and apply any V2C content that comes back through UpdateLicense. Container updates await
 * the server, while activation blocks on it.
 */
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.ApiModel;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Sentinel.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace Velnonor.Licensing.Logic
{
    public class LogicLicenseManager : ILogicLicenseManager
    {
        private readonly IReadonlyLicenseManager _readonlyLicenseManager;
        /// <summary>
        /// Static, so every instance in the process shares one random id, sent as ServerGuid on
        /// each activation request.
        /// </summary>
        private static readonly Guid _guid = Guid.NewGuid();
        private LicenseServerApi _serverApi;
        /// <summary>
        /// Sent as AppVersion in activation requests.
        /// </summary>
        private const string _applicationName = "License Manager";
        /// <summary>
        /// Instantiate the object
        /// </summary>
        public LogicLicenseManager(IReadonlyLicenseManager readonlyLicenseManager)
        {
            // The server address comes from a new ServerArguments; the server client is built once
            // here and reused by every call.
            ServerArguments serverArgs = new ServerArguments();
            _readonlyLicenseManager = readonlyLicenseManager;
            _serverApi = new LicenseServerApi(serverArgs.ServerAddress);
        }
        /// <summary>
        /// Gets a list of available Licenses
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LicenseModel> GetLicensesInfo()
        {
            return _readonlyLicenseManager.GetLicensesInfo();
        }

        public async Task<List<LicenseUpdateResultModel>> UpdateLicenseContainers(IEnumerable<LicenseModel> containers)
        {
            var updateList = new List<LicenseUpdateResultModel>();

            // One args object is reused for every request and only HostKeyData changes, so the
            // server always receives an empty AppVersion.
            var licenseUpdate = new LicenseUpdateArgs();
            licenseUpdate.AppVersion = string.Empty;
            
            // Vendors form the outer loop, so a container gets one result row for each vendor that
            // produces C2V data for it; with two such vendors, the same Id appears twice.
            foreach (var vendor in _readonlyLicenseManager.VendorCodes)
            {
                
                foreach (var container in containers)
                {
                    licenseUpdate.HostKeyData = _readonlyLicenseManager.GetActivationC2VContentForContainerId(vendor.Key, container.Id, container.Type);
                    // A container for which this vendor gives no C2V data gets no row from this
                    // vendor.
                    if (string.IsNullOrEmpty(licenseUpdate.HostKeyData))
                        continue;
                    var updateResult = await _serverApi.UpdateLicenseAsync(licenseUpdate);
                    // Stays NotFound when the server reports failure or sends nothing to apply.
                    var status = LicenseUpdateStatus.NotFound;
                    if (updateResult.ResultStatus == (int)ResultStatus.Success && updateResult.DataToApply != null)
                    {
                        var success = false;
                        // Every returned V2C is applied, even after one succeeds. The overall
                        // status is Updated if at least one reports Updated: for example, statuses
                        // Error, Updated, Error give Updated, and all Error give Error.
                        for (var i = 0; i < updateResult.DataToApply.Length; i++)
                        {
                            var v2cContents = updateResult.DataToApply[i];
                            var result = _readonlyLicenseManager.UpdateLicense(v2cContents);
                            success = success || result.UpdateStatus == LicenseUpdateStatus.Updated;
                        }

                        status = success ? LicenseUpdateStatus.Updated : LicenseUpdateStatus.Error;
                    }

                    updateList.Add(new LicenseUpdateResultModel { Id = container.Id, Status = status } );
                }
            }

            return updateList;
        }

        /// <summary>
        /// Return a list of rehostable keys
        /// </summary>
        public IEnumerable<RehostableLicenseModel> GetRehostableKeys()
        {
            var list = _readonlyLicenseManager.GetRehostableKeys();
            return list;
        }

        /// <summary>
        /// Transfers a rehostable key with the given key id
        /// </summary>
        /// <param name="keyID">Id of the key to transfer</param>
        /// <returns>A list with the transfer result, empty if the key was not found</returns>
        public List<KeyTransferResult> TransferKey(string keyID)
        {
            // Looks the key up among all licenses to learn its vendor; an unknown id returns an
            // empty list.
            var key = _readonlyLicenseManager.GetLicensesInfo().FirstOrDefault(l => l.Id == keyID);
            var list = new List<KeyTransferResult>();
            if (key != null)
            {
                // Transfer data is taken from the local manager for the key's vendor and applied
                // back through UpdateLicense, and the result is cast to HaspOperationResult so its
                // message and response status can be read.
                var error = _readonlyLicenseManager.GetTransferInfo(keyID, _readonlyLicenseManager.VendorCodes[key.VendorId]);
                var result = (HaspOperationResult)_readonlyLicenseManager.UpdateLicense(error);
                var transferResult = new KeyTransferResult(result.Message,result.Success, string.Empty, (int)result.ResponseStatus);
                list.Add(transferResult);
            }
            return list;
        }
        public bool ActivateProductKey(string productKey)
        {
            // Tries the VELNONORVendorCode vendor first and falls back to BuildITVendorCode only
            // if that activation fails.
            bool result = ActivateProductKeyByVendorId(productKey, VendorCodes.VELNONORVendorCode.Item1);
            if (!result)
                result = ActivateProductKeyByVendorId(productKey, VendorCodes.BuildITVendorCode.Item1);
            return result;
        }
        private bool ActivateProductKeyByVendorId(string productKey, string vendorId)
        {
            // The vendor's fingerprint is sent as the only host key data.
            var c2vContents = new[] { _readonlyLicenseManager.GetFingerprint(vendorId) };
            var activationResult = RequestActivation(productKey, c2vContents.ToArray());
            // A server failure and an empty DataToApply both return false, which lets
            // ActivateProductKey go on to the second vendor.
            if (activationResult.ResultStatus != (int)ResultStatus.Success || String.IsNullOrEmpty(activationResult.DataToApply))
                return false;
            var updateResult = _readonlyLicenseManager.UpdateLicense(activationResult.DataToApply);
            return updateResult.Success;
        }

        private LicenseActivationResult RequestActivation(string productKey, string[] c2vContents)
        {
            var activationArgs = new LicenseActivationArgsV2
            {
                ProductKey = productKey,
                AppVersion = _applicationName,
                FeatureId = string.Empty,
                HostKeyDatas = c2vContents,
                ServerGuid = _guid.ToString()
            };
            // Result blocks the calling thread until the server replies, and a failed task throws
            // an AggregateException here.
            var activationResult = _serverApi.ActivateLicenseAsync(activationArgs).Result;
            return activationResult;
        }

        public DriverStatus HeartBeat()
        {
            return _readonlyLicenseManager.HeartBeat();
        }
    }
}
