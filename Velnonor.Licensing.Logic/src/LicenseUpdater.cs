/*
 * Drives license updates by sending container host data to a remote license server and applying
 * the update strings it returns through the local license manager. Callers either name containers
 * directly (UpdateLicensesAsync, GetWarrantyPlanStatusAsync) or walk the enabled product releases:
 * UpdateAllLicensesAsync reloads _releasesList and clears _checkedC2Vs, then TryLicenseUpdateAsync
 * orders the releases and UpdateProductRelease submits each matching container. A container id is
 * submitted at most once between two UpdateAllLicensesAsync calls. After an update is applied from
 * a file, TryFindFeatures re-queries features until at least one host appears or its retries run
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.ApiModel;
using Velnonor.Licensing.Core.Extensions;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Logic.Helpers;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Diagnostics;
namespace Velnonor.Licensing.Logic
{
    public class LicenseUpdater : ILicenseUpdater
    {
        private readonly IReadonlyLicenseManager _readonlyLicenseManager;
        private readonly ILicenseProductManager _licenseProductManager;
        private string _applicationName;
        /// <summary>
        /// Feature driving release selection when no products are locked; its Id is also excluded
        /// whenever commercial features are polled.
        /// </summary>
        private LicenseFeature _trialRange;
        /// <summary>
        /// Container ids already submitted in the current run; cleared by UpdateAllLicensesAsync
        /// and filled by UpdateProductRelease.
        /// </summary>
        private List<string> _checkedC2Vs;
        /// <summary>
        /// Enabled releases loaded by UpdateAllLicensesAsync; while it is empty,
        /// GetOrderedReleasesList yields nothing and TryLicenseUpdateAsync returns false.
        /// </summary>
        private List<Dto.ProductReleaseGetDto> _releasesList;
        private LicenseServerApi _serverApi;

        /// <summary>
        /// Every license lookup uses the key of the first vendor code; First throws if VendorCodes
        /// is empty.
        /// </summary>
        private string _vendorKey => _readonlyLicenseManager.VendorCodes.First().Key;

        public LicenseUpdater(IReadonlyLicenseManager readonlyLicenseManager, ILicenseProductManager licenseProductManager, string applicationName, LicenseFeature trialRange, string serverAddress)
        {
            _readonlyLicenseManager = readonlyLicenseManager;
            _licenseProductManager = licenseProductManager;
            _applicationName = applicationName;
            _trialRange = trialRange;
            // One server client is built from the address and serves every server request in this
            // class.
            _serverApi = new LicenseServerApi(serverAddress);
            _checkedC2Vs = new List<string>();
            _releasesList = new List<Dto.ProductReleaseGetDto>();
        }

        public async Task<WarrantyPlanResult> GetWarrantyPlanStatusAsync(IEnumerable<string> containersIds)
        {
            var args = new WarrantyPlanArgs
            {
                ApplicationName = _applicationName,
                HaspIds = containersIds.ToArray()
            };

            // The ids are forwarded as HaspIds together with the application name; no local lookup
            // happens.
            return await _serverApi.RequestWarrantyPlanAsync(args);
        }

        public async Task<bool> UpdateLicensesAsync(IEnumerable<string> haspIDs)
        {
            // Empty input returns false without querying containers or contacting the server.
            if (!haspIDs.Any())
            {
                return false;
            }

            // An empty args array makes TryHaspKeyUpdate send empty AppVersion and FeatureId
            // values.
            var updateResults = await TryHaspKeyUpdate(new string[] { }, haspIDs);
            // The two tests run separately over all results, so the result reporting
            // UpdateComplete and the one carrying update strings need not be the same.
            if (updateResults.Select(r => r.ResultStatus).Any(rs => rs.Equals(UpdateStatusCode.UpdateComplete)))
            {
                if (updateResults.Any(rs => rs.DataToApply.Length > 0))
                {
                    return true;
                }
            }
            return false;
        }

        public async Task<bool> UpdateAllLicensesAsync()
        {
            // Releases are reloaded and the submitted-container list reset, so each call starts a
            // fresh run.
            _releasesList = ReleasesHelper.GetProductReleases().Where(pr => pr.ProductLine.Enabled).ToList();
            _checkedC2Vs.Clear();

            var atLeastOneFeatureUpdated = false;
            var lockedProducts = _licenseProductManager.GetLockedProducts();
            if (!lockedProducts.Any())
            {
                // With no locked products, only releases sharing the trial feature are tried.
                atLeastOneFeatureUpdated = await TryLicenseUpdateAsync(new List<LicenseFeature>() { _trialRange });
            }
            else
            {
                foreach (var product in lockedProducts)
                {
                    // Each product's outcome overwrites the flag, so the value returned reflects
                    // the last locked product processed.
                    atLeastOneFeatureUpdated = await TryLicenseUpdateAsync(product.Features);
                }
            }

            return atLeastOneFeatureUpdated;
        }

        public async Task<IUpdateLicenseResult> UpdateFromFileAsync(string v2cContent)
        {
            // The content is applied synchronously; on success the method waits for non-trial
            // features to become visible but ignores whether that polling succeeded.
            var result = _readonlyLicenseManager.UpdateLicense(v2cContent);
            if (result.Success)
            {
                var features = GetFeaturesForC2V().Where(x => x != _trialRange.Id).ToList();
                await TryFindFeatures(features);
            }
            return result;
        }

        public async Task<IUpdateLicenseResult> UpdateFromStringAsync(string updateContent)
        {
            // UpdateLicense runs on a thread-pool task, and unlike UpdateFromFileAsync no feature
            // polling follows.
            var result = await Task.Factory.StartNew(() => _readonlyLicenseManager.UpdateLicense(updateContent));
            return result;
        }

        public async Task<bool> TryLicenseUpdateAsync(List<LicenseFeature> features)
        {
            var atLeastOneFeatureUpdated = false;

            // Releases are tried in the order GetOrderedReleasesList gives, and the first one that
            // reports an applied update stops the loop, so later releases are never contacted.
            foreach (var product in GetOrderedReleasesList(features))
            {
                TraceUtil.TraceIt($"{DateTime.Now} - Processing {product.SalesforceProductName} {product.SalesforceProductVersion}{Environment.NewLine}");

                var updated = await UpdateProductRelease(product);
                if (updated)
                {
                    atLeastOneFeatureUpdated = true;
                    break;
                }
            }

            return atLeastOneFeatureUpdated;
        }

        public async Task<bool> CheckAllActiveFeatures()
        {
            var features = GetFeaturesForC2V().Where(x => x != _trialRange.Id).ToList();
            // Same feature set as UpdateFromFileAsync, but each poll waits 4000 ms, so the wait
            // can reach about 40 seconds.
            return await TryFindFeatures(features, 4000);
        }

        /// <summary>
        /// Gathers feature ids from products that have a locked feature, across the containers
        /// matching each product's features; with no products it queries the trial feature only.
        /// Distinct removes ids reported by several containers.
        /// </summary>
        private List<int> GetFeaturesForC2V()
        {
            var features = new List<int>();
            var lockedProducts = _licenseProductManager.GetProducts();
            if (lockedProducts.Any())
            {
                foreach (var licenseProduct in lockedProducts)
                {
                    var features_ = _readonlyLicenseManager.FindFeatures(_vendorKey, licenseProduct.Features.Select(x => x.Id), true);
                    features.AddRange(GetFeaturesForFeatureInfo(features_));
                }
            }
            else
            {
                var trialFeature = _readonlyLicenseManager.FindFeatures(_vendorKey, new List<int>() { _trialRange.Id }, true);
                features.AddRange(GetFeaturesForFeatureInfo(trialFeature));
            }
            return features.Distinct().ToList();
        }

        /// <summary>
        /// Parses the XML returned by FindFeatures and keeps every feature id of each product that
        /// has at least one locked feature. For example, a product with feature 10 locked and 11
        /// unlocked contributes 10 and 11, while one with both unlocked contributes nothing.
        /// int.Parse throws on a non-numeric id.
        /// </summary>
        private static List<int> GetFeaturesForFeatureInfo(string xmlFeatureInfo)
        {
            var features = new List<int>();
            var feature = XmlUtil.GetHaspInfo(xmlFeatureInfo);
            foreach (var hostKey in feature.Hosts.SelectMany(x => x.HostKeys))
            {
                foreach (var product in hostKey.Product)
                {
                    if (!product.Features.All(f => f.Locked == false))
                    {
                        features.AddRange(product.Features.Select(y => int.Parse(y.Id)));
                    }
                }
            }

            return features;
        }

        /// <summary>
        /// One query runs first, then up to 10 retries with a delay before each; with the default
        /// 2000 ms that is at most 11 queries and about 20 seconds of waiting. Success means the
        /// parsed result has at least one host.
        /// </summary>
        private async Task<bool> TryFindFeatures(IEnumerable<int> features, int delay = 2000)
        {
            int c = 0;
            var featureInfo = XmlUtil.GetHaspInfo(_readonlyLicenseManager.FindFeatures(_vendorKey, features, true));
            bool success = (featureInfo.Hosts != null && featureInfo.Hosts.Count > 0);
            while (!success && c < 10)
            {
                await Task.Delay(delay);
                c++;
                featureInfo = XmlUtil.GetHaspInfo(_readonlyLicenseManager.FindFeatures(_vendorKey, features, true));
                success = (featureInfo.Hosts != null && featureInfo.Hosts.Count > 0);
            }
            return success;
        }

        /// <summary>
        /// Collects the product lines of releases that share any feature with the given list, then
        /// returns every release in those lines, even ones without a shared feature, sorted by
        /// product line id descending and by date ascending. For example, feature 5 in one release
        /// of line L1 brings in all L1 releases, oldest first. The query is deferred and is
        /// evaluated when TryLicenseUpdateAsync enumerates it.
        /// </summary>
        private IEnumerable<Dto.ProductReleaseGetDto> GetOrderedReleasesList(List<LicenseFeature> features)
        {
            var productLineIds = new List<string>();
            foreach (var release in _releasesList)
            {
                var abl = new FeaturesList(release.Features);
                if (abl.IncludedFeaturesIds.ContainsAny(features.Select(x => x.Id)))
                {
                    productLineIds.Add(release.ProductLine.Id);
                }
            }

            IEnumerable<Dto.ProductReleaseGetDto> productReleases = _releasesList
                .Where(x => productLineIds.Distinct().Contains(x.ProductLine.Id))
                .OrderByDescending(x => x.ProductLine.Id)
                .ThenBy(x => x.Date);

            return productReleases;
        }
        /// <summary>
        /// Gets host data for containers whose products hold every feature the release includes,
        /// submits each unsubmitted container to the server and applies any returned update strings
        /// locally. It returns true when at least one result is UpdateComplete with a true flag.
        /// </summary>
        private async Task<bool> UpdateProductRelease(Dto.ProductReleaseGetDto product = null)
        {
            var productReleaseUpdated = false;
            var results = new List<Tuple<int, bool?>>();
            IEnumerable<string> c2Vs;
            if (product != null)
            {
                var abl = new FeaturesList(product.Features);
                c2Vs = GetC2VListForNonTrialFeatures(abl.IncludedFeaturesIds);
            }
            else
            {
                c2Vs = new List<string>() { GetC2VForNonTrialFeatures(GetFeaturesForC2V()) };
            }

            TraceUtil.TraceIt($"{DateTime.Now} - Found {c2Vs.Count()} containers with compatible licenses for product {product.SalesforceProductName} {product.SalesforceProductVersion}{Environment.NewLine}");
            foreach (var c2V in c2Vs)
            {
                var haspId = C2VHelper.GetHaspIdFromC2V(c2V);
                // Containers with an empty id, or whose id was already submitted in this run, go
                // to the skip branch.
                if (!string.IsNullOrEmpty(haspId) && !_checkedC2Vs.Contains(haspId))
                {
                    _checkedC2Vs.Add(haspId);
                }
                else
                {
                    TraceUtil.TraceIt($"{DateTime.Now} - C2V {haspId} already processed, skipping...{Environment.NewLine}");
                    continue;
                }


                LicenseUpdateResult result = null;
                
                // Host data without a hasp element is recorded as CorruptC2V, and the server is
                // not contacted for it.
                if (!C2VHelper.CheckIfC2VHasHaspElement(c2V) || string.IsNullOrEmpty(c2V))
                {
                    results.Add(new Tuple<int, bool?>((int)UpdateStatusCode.CorruptC2V, null));
                    continue;
                }

                result = await _serverApi.UpdateLicenseAsync(new LicenseUpdateArgs()
                {
                    HostKeyData = c2V
                });

                TraceUtil.TraceIt($"{DateTime.Now} - Requested update for C2V {haspId} for product {product.SalesforceProductName} {product.SalesforceProductVersion} with update result code {result.ResultStatus} and messages [{result.Message}] [{result.SystemMessage}]{Environment.NewLine}");

                // A missing DataToApply is recorded the same way as a corrupt container.
                if (result.ResultStatus == (int)UpdateStatusCode.CorruptC2V || result.DataToApply == null)
                {
                    results.Add(new Tuple<int, bool?>((int)UpdateStatusCode.CorruptC2V, null));
                }
                else if (result.DataToApply.Length > 0)
                {
                    // The returned update strings are applied in order, and each one adds
                    // UpdateComplete entries to results.
                    for (int i = 0; i < result.DataToApply.Length; i++)
                    {
                        string v2cContent = result.DataToApply[i];
                        var licenseResult = _readonlyLicenseManager.UpdateLicense(v2cContent);
                        if (!licenseResult.Success)
                        {
                            TraceUtil.TraceIt($"{DateTime.Now} - Applied update to C2V {haspId}{Environment.NewLine}");
                            results.Add(new Tuple<int, bool?>((int)UpdateStatusCode.UpdateComplete, false));
                        }
                        results.Add(new Tuple<int, bool?>((int)UpdateStatusCode.UpdateComplete, true));
                    }
                    haspId = null;
                }
            }

            // Correct Exit
            productReleaseUpdated = results.Any(r => r.Item1 == (int)UpdateStatusCode.UpdateComplete && (r.Item2.HasValue && r.Item2.Value));
            // Corrupt entries carry a null flag, so they can never make the release count as
            // updated.
            return productReleaseUpdated;
        }

        // Recupera tutti i C2V senza i container che hanno almeno una feature commerciale attiva
        private IEnumerable<string> GetC2VListForNonTrialFeatures(IEnumerable<int> featureIds)
        {
            // With no feature ids, the license manager's fingerprint is returned as the single
            // entry instead of container host data.
            if (!featureIds.Any())
            {
                return new List<string>() { _readonlyLicenseManager.GetFingerprint(_vendorKey) };
            }

            var containerC2Vs = new List<string>();
            var haspInfo_ = XmlUtil.GetHaspInfo(_readonlyLicenseManager.FindFeatures(_vendorKey, featureIds, true));

            var containerC2V = string.Empty;
            foreach (var hostKey in haspInfo_.Hosts.SelectMany(x => x.HostKeys))
            {
                // Only host keys on which every feature is locked are considered.
                if (hostKey.Product.SelectMany(z => z.Features).All(f => f.Locked == true))
                {
                    foreach (var product in hostKey.Product)
                    {
                        // Ids that are non-numeric or not positive map to -1 and are dropped. A
                        // product qualifies only if it holds every requested id: with ids 3 and 7
                        // requested, features "3","7","9" qualify but "3","x" do not.
                        if (product.Features.Select(f => int.TryParse(f.Id, out int fid) ? fid : -1).Where(x => x > 0).ContainsAll(featureIds))
                        {
                            containerC2V = _readonlyLicenseManager.GetHostData(_vendorKey, hostKey.Id, hostKey.Type, true);
                            if (!string.IsNullOrEmpty(containerC2V))
                            {
                                containerC2Vs.Add(containerC2V);
                            }
                        }
                    }
                }
            }

            // Several products on one host key can each match and add the same host data, so
            // duplicates are removed.
            return containerC2Vs.Distinct();
        }

        // Recupera il primo C2V trovato dei container che hanno almeno una feature commerciale attiva
        private string GetC2VForNonTrialFeatures(IEnumerable<int> featureIds)
        {
            // Without feature ids, the fingerprint is returned instead of host data.
            if (!featureIds.Any())
            {
                return _readonlyLicenseManager.GetFingerprint(_vendorKey);
            }

            var haspInfo_ = XmlUtil.GetHaspInfo(_readonlyLicenseManager.FindFeatures(_vendorKey, featureIds, true));

            var containerC2V = string.Empty;
            foreach (var hostKey in haspInfo_.Hosts.SelectMany(x => x.HostKeys))
            {
                if (hostKey.Product.SelectMany(z => z.Features).All(f => f.Locked == true))
                {
                    // The first fully locked host key with non-empty host data wins. An empty
                    // result falls back to the fingerprint and moves on to the next key, and if no
                    // key qualifies an empty string is returned.
                    containerC2V = _readonlyLicenseManager.GetHostData(_vendorKey, hostKey.Id, hostKey.Type, true);
                    if (!string.IsNullOrEmpty(containerC2V))
                    {
                        break;
                    }
                    containerC2V = _readonlyLicenseManager.GetFingerprint(_vendorKey);
                }
            }

            return containerC2V;
        }

        /// <summary>
        /// args[0] becomes AppVersion and args[1] FeatureId when present. One updateArgs object is
        /// reused for every container, and only HostKeyData changes between requests.
        /// </summary>
        private async Task<List<LicenseUpdateResult>> TryHaspKeyUpdate(string[] args, IEnumerable<string> haspIDs)
        {
            var results = new List<LicenseUpdateResult>();

            var updateArgs = new LicenseUpdateArgs();
            updateArgs.AppVersion = args.Length > 0 ? args[0] : string.Empty;
            updateArgs.FeatureId = args.Length > 1 ? args[1] : string.Empty;

            // Solo chiavi richieste
            var container = XmlUtil.GetHaspInfo(_readonlyLicenseManager.FindFeatures(_vendorKey, new List<int>(), true));
            // The parsed result is changed in place, removing host keys whose id was not
            // requested, so only the listed containers are processed.
            foreach (var host in container.Hosts)
            {
                host.HostKeys.RemoveAll(x => !haspIDs.Contains(x.Id));
            }

            foreach (var hostKey in container.Hosts.SelectMany(x => x.HostKeys))
            {
                updateArgs.HostKeyData = _readonlyLicenseManager.GetHostData(_vendorKey, hostKey.Id, hostKey.Type, true);

                // Containers without host data are skipped without a server call.
                if (string.IsNullOrEmpty(updateArgs.HostKeyData))
                {
                    continue;
                }

                // Thread.Sleep blocks the calling thread for one second before and after each
                // request, so each submitted container adds at least two seconds.
                Thread.Sleep(1000);
                var result = await _serverApi.UpdateLicenseAsync(updateArgs);
                results.Add(result);

                // The outcome of applying the strings is not recorded; callers judge success from
                // the raw server results returned.
                if (result.ResultStatus != (int)UpdateStatusCode.CorruptC2V && result.DataToApply != null && result.DataToApply.Length > 0)
                {
                    for (int i = 0; i < result.DataToApply.Length; i++)
                    {
                        string v2cContent = result.DataToApply[i];
                        _readonlyLicenseManager.UpdateLicense(v2cContent);
                    }
                }
                Thread.Sleep(1000);
            }

            return results;
        }
    }
}
