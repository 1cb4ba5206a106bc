/*
 * Sends JSON requests to the licence server through PostAsync and passes the V2C data it returns
 * to the licence manager through ApplyV2CContent. Activation posts this machine's fingerprint with
 * the product key. Updates post each local key's C2V and apply every V2C returned. The warranty
 * check posts all key ids. The public request methods turn server failures into results with a red
 * status or a message instead of throwing them. _checkedC2Vs carries state across calls, so a key
 * already sent is skipped by later UpdateLicensesWithProgress calls on the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Velnonor.Licensing.Core.ApiModels;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Model;
using Velnonor.Licensing.Ux.ApiModel;
using Velnonor.Licensing.Ux.Properties;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    /// <summary>
    /// Talks to the licence server at the server address (activation, updates, warranty plan) and
    /// applies what it sends to the local licence manager.
    /// </summary>
    public class LicenseUpdaterBase
    {
        protected readonly ILicenseManager _licenseManager;
        protected readonly string _applicationName;
        protected readonly LicenseFeature _trialRange;
        protected readonly IEnumerable<LicenseProduct> _products;
        protected readonly string _serverAddress;
        /// <summary>
        /// Ids of keys already sent for update. It is never cleared, so each key is sent at most
        /// once per instance.
        /// </summary>
        protected readonly List<string> _checkedC2Vs = new List<string>();

        public LicenseUpdaterBase(ILicenseManager licenseManager, string applicationName, LicenseFeature trialRange,
            IEnumerable<LicenseProduct> products, string serverAddress)
        {
            _licenseManager = licenseManager;
            _applicationName = applicationName;
            _trialRange = trialRange;
            _products = products;
            _serverAddress = serverAddress;
        }

        /// <summary>
        /// Sends the product key with this machine's fingerprint and applies the licence the server
        /// returns.
        /// </summary>
        public async Task<bool> ActivateTaskWithProgress(string productKey, IProgress<ProgressState> progress)
        {
            progress?.Report(new ProgressState(-1, Resources.Activation_Progress, ProgressMessageType.Info, false));
            // The fingerprint is sent as the only host key entry and FeatureId is left empty; the
            // local server's guid is sent with them.
            var args = new LicenseActivationArgsV2
            {
                ProductKey = productKey,
                HostKeyDatas = new[] { GetFingerprint() },
                FeatureId = string.Empty,
                AppVersion = _applicationName,
                ServerGuid = _licenseManager.GetLocalServerGuid()
            };

            LicenseActivationResult result;
            // An exception from the request becomes a red result that carries its message, so it
            // is reported like a refusal and does not propagate.
            try
            {
                result = await PostAsync<LicenseActivationResult>("api/v2/activation", args, null);
            }
            catch (Exception e)
            {
                result = new LicenseActivationResult { ResultStatus = (int)HttpColorResult.Red, Message = e.Message };
            }

            // Fails on no answer, a red status, or an answer with no data to apply; a yellow or
            // plain success with data goes on. The text shown is the server's or the exception's
            // message, or the generic failure text when there is none.
            if (result == null || result.ResultStatus == (int)HttpColorResult.Red || string.IsNullOrEmpty(result.DataToApply))
            {
                progress?.Report(new ProgressState(100, result?.Message ?? Resources.General_UpdateFailed,
                    ProgressMessageType.Error, false, true));
                return false;
            }

            // Success is reported only if the licence manager accepted the returned V2C.
            bool applied = ApplyV2CContent(result.DataToApply).Success;
            progress?.Report(applied
                ? new ProgressState(100, Resources.General_UpdateSuccessful, ProgressMessageType.Info, true)
                : new ProgressState(100, Resources.General_UpdateFailed, ProgressMessageType.Error, false, true));
            return applied;
        }

        /// <summary>
        /// Every update path here goes through this method, and callers check Success on its
        /// result.
        /// </summary>
        public IUpdateLicenseResult ApplyV2CContent(string v2cContent)
        {
            return _licenseManager.UpdateLicense(v2cContent);
        }

        /// <summary>
        /// Every feature id of the known products.
        /// </summary>
        public List<int> GetFeaturesForC2V()
        {
            // Distinct removes ids shared by several products: products with features 1,2 and 2,3
            // give 1,2,3.
            return _products.SelectMany(x => x.Features.Select(y => y.Id)).Distinct().ToList();
        }

        /// <summary>
        /// After an update the licence manager may take a moment to show the new features: looks
        /// for them up to 10 more times, 2 seconds apart.
        /// </summary>
        public bool RetryUntilTrue(List<int> features)
        {
            // i runs from 0 to 10: 11 lookups with a 2-second sleep between them and none after
            // the last, so about 20 seconds at most. Thread.Sleep blocks the thread;
            // UpdateFromFile runs this on a pool thread through Task.Run.
            for (int i = 0; i <= 10; i++)
            {
                XmlHaspInfo info = XmlUtil.GetHaspInfo(_licenseManager.FindFeatures(features, true));
                if (info?.Hosts != null && info.Hosts.Count > 0)
                {
                    return true;
                }

                if (i < 10)
                {
                    Thread.Sleep(2000);
                }
            }

            return false;
        }

        /// <summary>
        /// Asks the server for updates of every local key holding the release's features, once per
        /// key and run, and applies them. True when an update was applied.
        /// </summary>
        public async Task<bool> UpdateLicensesWithProgress(string[] args, IProgress<ProgressState> progress,
            ProductReleaseGetDto release)
        {
            // args[0] is sent as the app version and args[1] as the feature id; a missing entry is
            // sent empty.
            var appVersion = args.Length > 0 ? args[0] : string.Empty;
            var featureId = args.Length > 1 ? args[1] : string.Empty;
            // Features is a comma-separated id list. Entries starting with '!' are skipped, and
            // every other entry must parse as an int or int.Parse throws. Example: "10,!11,12"
            // gives 10 and 12.
            var featureIds = release.Features.Split(',').Where(x => !x.StartsWith("!")).Select(int.Parse).ToList();

            var updated = false;
            XmlHaspInfo info = XmlUtil.GetHaspInfo(_licenseManager.FindFeatures(featureIds, true));
            // A null lookup result gives no keys, so nothing is requested and the method returns
            // false.
            foreach (XmlHostKey hostKey in info?.Hosts.SelectMany(x => x.HostKeys) ?? Enumerable.Empty<XmlHostKey>())
            {
                if (_checkedC2Vs.Contains(hostKey.Id))
                {
                    continue;
                }

                // The key is marked before its C2V is read, so a key with no C2V or a failed
                // request is also skipped on later calls.
                _checkedC2Vs.Add(hostKey.Id);
                string c2v = _licenseManager.GetHostData(hostKey.Id, hostKey.Type, true);
                if (string.IsNullOrEmpty(c2v))
                {
                    continue;
                }

                progress?.Report(new ProgressState(-1, string.Format(Resources.Update_CheckingForUpdatesForItem, hostKey.Id),
                    ProgressMessageType.Info, false));
                LicenseUpdateResult result = await RequestLicenseUpdate(appVersion, featureId, c2v);
                // A result without data applies nothing; each returned V2C is applied, and a
                // single success is enough to return true.
                foreach (string v2c in result.DataToApply ?? new string[0])
                {
                    updated |= ApplyV2CContent(v2c).Success;
                }
            }

            return updated;
        }

        /// <summary>
        /// A request that fails gives a red result whose Message says why, with no data to apply.
        /// </summary>
        public async Task<LicenseUpdateResult> RequestLicenseUpdate(string appVersion, string featureId, string c2v)
        {
            // This request gets a five-minute client timeout; the other requests keep HttpClient's
            // default.
            var args = new LicenseUpdateArgs { HostKeyData = c2v, FeatureId = featureId, AppVersion = appVersion };
            try
            {
                // A response body that deserialises to null is replaced by a red result.
                return await PostAsync<LicenseUpdateResult>("api/v1/update", args, TimeSpan.FromMinutes(5))
                       ?? new LicenseUpdateResult { ResultStatus = (int)HttpColorResult.Red, Message = Resources.General_UpdateFailed };
            }
            catch (Exception e)
            {
                return new LicenseUpdateResult
                {
                    ResultStatus = (int)HttpColorResult.Red,
                    Message = e.Message,
                    SystemMessage = ExceptionHelper.GetAllMessages(e)
                };
            }
        }

        /// <summary>
        /// Blocks the caller on Result until the request completes. Any exception becomes a result
        /// that carries its messages, and a null answer becomes an empty result.
        /// </summary>
        public WarrantyPlanResult GetWarrantyPlanStatus()
        {
            var args = new WarrantyPlanArgs
            {
                ApplicationName = _applicationName,
                HaspIds = _licenseManager.GetAllHaspIds().ToArray()
            };
            try
            {
                return PostAsync<WarrantyPlanResult>("api/v1/warrantyplan", args, null).Result ?? new WarrantyPlanResult();
            }
            catch (Exception e)
            {
                return new WarrantyPlanResult { Message = e.Message, SystemMessage = ExceptionHelper.GetAllMessages(e) };
            }
        }

        /// <summary>
        /// The update information (C2V) of a local key.
        /// </summary>
        public string GetC2VByKeyId(string keyId)
        {
            // Looks the key up among the hosts returned for an empty feature list to get its type;
            // if it is not found, the C2V is requested with an empty type.
            XmlHaspInfo info = XmlUtil.GetHaspInfo(_licenseManager.FindFeatures(new List<int>(), true));
            XmlHostKey hostKey = info?.Hosts.SelectMany(x => x.HostKeys).FirstOrDefault(x => x.Id == keyId);
            return _licenseManager.GetHostData(keyId, hostKey?.Type ?? string.Empty, true);
        }

        public string GetFingerprint()
        {
            return _licenseManager.GetFingerprint();
        }

        /// <summary>
        /// Applies a V2C file and then waits until its features show, leaving out the trial.
        /// </summary>
        public async Task<bool> UpdateFromFile(string filename)
        {
            // File.ReadAllText throws for a missing or unreadable file, and that exception reaches
            // the caller.
            var result = ApplyV2CContent(File.ReadAllText(filename));
            if (result.Success)
            {
                // The trial feature is left out of the wait. The method returns true whenever the
                // V2C was applied, even if the wait runs out.
                var features = GetFeaturesForC2V().Where(x => x != _trialRange.Id).ToList();
                await Task.Run(() => RetryUntilTrue(features));
            }

            return result.Success;
        }

        private async Task<T> PostAsync<T>(string endpoint, object args, TimeSpan? timeout)
        {
            // A new HttpClient is created for each request and disposed afterwards; endpoints are
            // relative paths resolved against the server address.
            using (var client = new HttpClient { BaseAddress = new Uri(_serverAddress) })
            {
                if (timeout != null)
                {
                    client.Timeout = timeout.Value;
                }

                // The arguments go as a UTF-8 JSON body. A non-success status makes
                // EnsureSuccessStatusCode throw, and every public caller here catches that.
                var content = new StringContent(JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json");
                // ConfigureAwait(false) means the rest of this method does not need the caller's
                // synchronisation context, which GetWarrantyPlanStatus blocks through Result.
                HttpResponseMessage response = await client.PostAsync(endpoint, content).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
        }
    }
}
