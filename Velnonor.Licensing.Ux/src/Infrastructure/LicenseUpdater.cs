/*
 * Checks for and applies license updates in two ways: for each locked product, against a
 * downloaded list of product releases, or for each selected HASP key, by sending its host data to
 * the licensing service. Public entry points that take a parent window handle wrap the work in a
 * modal progress or message dialog owned by that handle. They block until the dialog closes,
 * running the async workers synchronously through .Result. TryLicenseUpdateAsync loads the enabled
 * releases into _releasesList, and the ordering and compatibility helpers read that list, so it
 * must run before TryLicenseUpdate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Model;
using Velnonor.Licensing.Ux.ApiModel;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Ux.Helpers;
using Velnonor.Licensing.Ux.Properties;
using Velnonor.Licensing.Ux.ViewModels;
using Velnonor.Licensing.Ux.Views;
using Newtonsoft.Json;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.ApiModels;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class LicenseUpdater : LicenseUpdaterBase, ILicenseUpdater
    {
        #region Members

        /// <summary>
        /// Enabled product releases, reloaded by TryLicenseUpdateAsync on each call; it stays null
        /// until that first call, and GetOrderedReleasesList reads it.
        /// </summary>
        private List<ProductReleaseGetDto> _releasesList;

        #endregion

        #region Constructors

        public LicenseUpdater(ILicenseManager licenseManager, string applicationName, LicenseFeature trialRange,
            IEnumerable<LicenseProduct> products, string serverAddress)
            : base(
                licenseManager, applicationName, trialRange, products, serverAddress)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows a modal progress dialog owned by parentHandle, whose task context runs the
        /// activation for productKey; ShowDialog blocks until the dialog closes, and only then is
        /// the context's Succeeded flag read as the result.
        /// </summary>
        public bool ActivateProductKey(string productKey, IntPtr parentHandle)
        {
            var viewModel = new ProgressViewModel(Resources.Activation_Progress);
            // The delegate blocks on the async activation through .Result, so the task context
            // gets a plain bool back.
            var taskCtx = new ActivationTaskContext(productKey,
                (s, progress) => ActivateTaskWithProgress(s, progress).Result);
            viewModel.TaskContext = taskCtx;
            viewModel.Message = string.Empty;
            viewModel.Percentage = 0;
            var progressView = new ProgressView { DataContext = viewModel };

            // Setting Owner through WindowInteropHelper ties the WPF dialog to a native window
            // handle, keeping it above that window.
            var interopHelper = new WindowInteropHelper(progressView);
            interopHelper.Owner = parentHandle;
            progressView.ShowDialog();

            return taskCtx.Succeeded;
        }

        public bool UpdateAllLicenses(IntPtr parentHandle)
        {
            // The same token source goes to the worker and to the task context, so a cancel from
            // the dialog is seen by TryLicenseUpdateAsync between products.
            var cts = new CancellationTokenSource();
            var taskCtx = new ProgressCancellableTaskContext<string[]>(new string[] { },
                (strings, progress) => TryLicenseUpdateAsync(progress, cts).Result, cts);
            var viewModel = new ProgressViewModel(Resources.Update_CheckForUpdates);
            viewModel.TaskContext = taskCtx;
            viewModel.Message = Resources.Update_CheckingForUpdatesForExistingLicenses;
            viewModel.Percentage = 0;
            viewModel.IsDeterminate = true;
            viewModel.MessageIcon = MessageViewModel.GetIconSource(System.Drawing.SystemIcons.Information);
            var progressView = new WizardProgressView { DataContext = viewModel };

            var interopHelper = new WindowInteropHelper(progressView);
            interopHelper.Owner = parentHandle;
            progressView.ShowDialog();

            ((ProgressCancellableTaskContext<string[]>)viewModel.TaskContext).Finished += (sender, e) => { progressView.Close(); };

            return taskCtx != null ? taskCtx.Succeeded : false;
        }

        /// <summary>
        /// Checks every locked product for an update, reporting progress up to 100, and returns
        /// true when at least one product's check succeeded; with no locked products only the trial
        /// range is checked.
        /// </summary>
        public async Task<bool> TryLicenseUpdateAsync(IProgress<ProgressState> progressState = null,
            CancellationTokenSource cts = null)
        {
            //Filter only enabled product lines
            _releasesList = GetProductReleases().Where(pr => pr.ProductLine.Enabled).ToList();

            // Cleared so each run starts with this collection empty.
            _checkedC2Vs.Clear();
            // ct is null when no token source is given, and then cancellation is never checked.
            var ct = cts?.Token;
            if (ct != null && ct.Value.IsCancellationRequested)
            {
                progressState?.Report(new ProgressState(100, Resources.Update_LicenseUpdateCancelled, ProgressMessageType.Info, false));
                return false;
            }

            var updatesResult = false;

            //Check only locked products
            var productsToCheck = _products.Where(x => x.IsLocked);
            // With no locked products only the trial feature range is checked; a null progress is
            // passed so the inner release loop reports nothing, and the bar jumps to 50 then 100.
            if (productsToCheck.Count() == 0)
            {
                progressState?.Report(new ProgressState(50, Resources.Update_CheckingForUpdatesForExistingLicenses, ProgressMessageType.Info, false));
                if (await TryLicenseUpdate(new List<LicenseFeature> { _trialRange }, null, 1, 1))
                {
                    updatesResult = true;
                }

                progressState?.Report(new ProgressState(100, Resources.Update_CheckingForUpdatesForExistingLicenses, ProgressMessageType.Info, false));
            }
            else
            {
                // Integer share of the bar per product: with 3 locked products steps is 33, giving
                // reports of 33, 66 and 99 before the final 100.
                int steps = 100 / productsToCheck.Count();
                int currentStep = 1;
                foreach (var product in productsToCheck)
                {
                    // currentStep and steps let the inner loop place its own reports inside this
                    // product's slice of the bar.
                    if (await TryLicenseUpdate(product.Features, progressState, currentStep, steps))
                    {
                        updatesResult = true;
                    }

                    progressState?.Report(new ProgressState(currentStep * steps,
                        Resources.Update_CheckingForUpdatesForExistingLicenses, ProgressMessageType.Info, false));

                    // Cancellation is checked only after a product finishes, so a running check
                    // completes first, and the result so far is returned.
                    if (ct != null && ct.Value.IsCancellationRequested)
                    {
                        progressState?.Report(new ProgressState(100, Resources.Update_LicenseUpdateCancelled, ProgressMessageType.Info, false));

                        return updatesResult;
                    }

                    currentStep++;
                }
            }

            // The final 100 report picks its message from whether any product was updated.
            if (updatesResult)
            {
                progressState?.Report(new ProgressState(100, Resources.Update_CompletedSuccessfully, ProgressMessageType.Info, false));
            }
            else
            {
                progressState?.Report(new ProgressState(100, Resources.Update_NoUpdates, ProgressMessageType.Info, false));
            }

            return updatesResult;
        }

        public bool UpdateFromFile(string filename, IntPtr parentHandle)
        {
            // File.ReadAllText throws if the file cannot be read; that exception reaches the
            // caller with no dialog shown.
            var v2c = File.ReadAllText(filename);
            var result = ApplyV2CContent(v2c);

            if (!result.Success)
            {
                ShowMessage(Resources.General_UpdateFailed, parentHandle, MessageType.Error);
            }
            else
            {
                // On success the features listed for C2V are collected for a background retry.
                var featureIds = GetFeaturesForC2V();

                //Exclude Free Version Trial
                var featuresWithoutTrial = featureIds.Where(x => x != _trialRange.Id).ToList();
                // RetryUntilTrue runs on a pool thread and is not awaited, so the success message
                // and the return happen without waiting for it.
                Task.Run(() => RetryUntilTrue(featuresWithoutTrial));
                ShowMessage(Resources.General_UpdateSuccessful, parentHandle, MessageType.Information);
            }

            return result.Success;
        }

        /// <summary>
        /// Applies update content with no UI and returns only whether the apply succeeded.
        /// </summary>
        public bool UpdateFromString(string updateContent)
        {
            var result = ApplyV2CContent(updateContent);
            return result.Success;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Tries each release ordered for the given features until one update succeeds, then stops;
        /// returns false when no release applies or every attempt fails. Reports land inside the
        /// caller's slice: with steps 33 and currentStep 2 the slice starts at 33, and with 4
        /// releases, after the second release internalCurrentProgress is 50, giving 33 + (50 * 33)
        /// / 100 = 49.
        /// </summary>
        public async Task<bool> TryLicenseUpdate(List<LicenseFeature> features, IProgress<ProgressState> progressState,
            int currentStep, int steps)
        {
            var externalStartingProgress = steps * (currentStep - 1);

            var result = false;

            var releases = GetOrderedReleasesList(features);
            if (releases.Any())
            {
                var internalSteps = 100 / releases.Count();
                var internalCurrentStep = 1;
                foreach (var release in releases)
                {
                    // Each release is tried with empty arguments and no progress; result holds the
                    // last attempt's outcome, so it is true only if the loop broke on a success.
                    result = await UpdateLicensesWithProgress(new string[] { }, null, release);
                   
                    var internalCurrentProgress = internalSteps * internalCurrentStep;

                    progressState?.Report(new ProgressState(
                        externalStartingProgress + (internalCurrentProgress * steps) / 100,
                        Resources.Update_CheckingForUpdatesForExistingLicenses, ProgressMessageType.Info, false));

                    if (result)
                    {
                        break;
                    }

                    internalCurrentStep++;
                }
            }

            return result;
        }

        //Orders releases by Product Line and then by date
        private List<ProductReleaseGetDto> GetOrderedReleasesList(List<LicenseFeature> features)
        {
            // Empty when the download failed or no enabled release exists; if
            // TryLicenseUpdateAsync has not yet loaded _releasesList, Any throws on the null list.
            if (!_releasesList.Any())
            {
                return new List<ProductReleaseGetDto>();
            }

            //Get the list of compatible product releases
            var compatibleReleases = GetListOfCompatibleReleases(features, _releasesList);
            if (compatibleReleases.ToList().Count == 0)
            {
                return new List<ProductReleaseGetDto>();
            }

            // The list returned is wider than the compatible set: every release of a product line
            // with at least one compatible release is kept.
            var productLineIds = compatibleReleases.Select(x => x.ProductLine.Id).Distinct();

            //Order product releases by Product Line id and dates
            var sortedReleases = _releasesList.Where(z => productLineIds.Contains(z.ProductLine.Id))
                .OrderByDescending(x => x.ProductLine.Id).ThenBy(x => x.Date);
            // Sorted by product line Id descending in string order, then oldest date first within
            // each line, so TryLicenseUpdate tries older releases of a line before newer ones.
            return sortedReleases.Any() ? sortedReleases.ToList() : new List<ProductReleaseGetDto>();
        }

        //Gets list of the product releases compatible with the given features
        private IEnumerable<ProductReleaseGetDto> GetListOfCompatibleReleases(List<LicenseFeature> features,
            List<ProductReleaseGetDto> releases)
        {
            var compatibleReleases = new List<ProductReleaseGetDto>();
            List<int> lockedFeatures;
            foreach (var release in releases)
            {
                // Features is a comma-separated id list; entries starting with "!" are skipped and
                // the rest must parse as integers, so an empty or non-numeric entry makes
                // int.Parse throw and the exception propagates.
                lockedFeatures = release.Features.Split(',')
                    .Where(y => !y.StartsWith("!"))
                    .Select(int.Parse).ToList();
                // A release is compatible when any remaining id matches the Id of any given
                // feature.
                if (SharesAnyFeatureId(lockedFeatures, features))
                {
                    compatibleReleases.Add(release);
                }
            }

            return compatibleReleases;
        }

        //Check if any of the feature ids is contained in the features
        private bool SharesAnyFeatureId(List<int> featureIds, List<LicenseFeature> features)
        {
            // ContainsItems is a set intersection of the two id lists, so duplicates and order do
            // not affect the outcome.
            if (ListHelper<int>.ContainsItems(features.Select(x => x.Id).ToList(),
                featureIds.ToList()))
            {
                return true;
            }

            return false;
        }

        private void ShowMessage(string message, IntPtr parentHandle,
            MessageType messageType = MessageType.Information)
        {
            var messageVM = new MessageViewModel(
                _applicationName, messageType)
            {
                Message = message
            };
            var view = new MessageView
            {
                DataContext = messageVM
            };

            // Setting Owner makes the message modal over the native parent window; ShowDialog
            // blocks until the user closes it.
            var messageWindow = new WindowInteropHelper(view) { Owner = parentHandle };
            view.ShowDialog();
        }

        private static List<ProductReleaseGetDto> GetProductReleases()
        {
            //Download list of product releases from API
            try
            {
                // A new HttpClient per call with a five-minute timeout; the request and the body
                // read both block on .Result.
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromMinutes(5);
                    var response = client.GetAsync(UrlManagerHelper.GetUrl("Licensing_Product_Releases")).Result;
                    response.EnsureSuccessStatusCode();
                    var responseContent = response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<List<ProductReleaseGetDto>>(responseContent.Result);
                }
            }
            catch (Exception)
            {
                // Any failure, whether network, a non-success status from EnsureSuccessStatusCode
                // or bad JSON, yields an empty list, which leaves every later release lookup empty
                // and ends the update run with no updates.
                return new List<ProductReleaseGetDto>();
            }
        }

        #endregion

        #region HASP key Updates

        /// <summary>
        /// Updates licenses with provided HaspIDs
        /// </summary>
        /// <param name="parentHandle">Window handle</param>
        /// <returns>Returns true if updates were applied</returns>
        public bool UpdateLicenses(IntPtr parentHandle, IEnumerable<string> haspIDs)
        {
            // Same dialog flow as UpdateAllLicenses, limited to the given HASP IDs; the shared
            // token source is checked by the worker only before and after all keys are processed.
            var cts = new CancellationTokenSource();
            var taskCtx = new ProgressCancellableTaskContext<string[]>(new string[] { },
                (strings, progress) => UpdateHaspKeysWithProgress(strings, progress, cts, haspIDs).Result, cts);
            var viewModel = new ProgressViewModel(Resources.Update_CheckForUpdates);
            viewModel.TaskContext = taskCtx;
            viewModel.Message = Resources.Update_CheckingForUpdatesForSelectedItems;
            viewModel.Percentage = 0;
            viewModel.IsDeterminate = true;
            viewModel.MessageIcon = MessageViewModel.GetIconSource(System.Drawing.SystemIcons.Information);
            var progressView = new ProgressView { DataContext = viewModel };

            var interopHelper = new WindowInteropHelper(progressView);
            interopHelper.Owner = parentHandle;
            progressView.ShowDialog();

            ((ProgressCancellableTaskContext<string[]>)viewModel.TaskContext).Finished += (sender, e) => { progressView.Close(); };

            return taskCtx != null ? taskCtx.Succeeded : false;
        }

        /// <summary>
        /// Checks for updates and returns result list
        /// </summary>
        /// <returns>List of API call results</returns>
        public async Task<List<LicenseUpdateResult>> TryHaspKeyUpdate(string[] args, IEnumerable<string> haspIDs,
            IProgress<ProgressState> progressState)
        {
            var results = new List<LicenseUpdateResult>();
            // One more share than there are IDs: with 2 IDs steps is 33. currentStep advances once
            // per failed or empty response and once per applied update, so a key returning three
            // updates moves it by three.
            var steps = 100 / (haspIDs.Count() + 1);
            var currentStep = 1;
            // args carries the application version first and a feature id second; missing entries
            // become empty strings.
            var appVersion = args.Length > 0 ? args[0] : string.Empty;
            var featureId = args.Length > 1 ? args[1] : string.Empty;

            var xmlFeatureInfo = _licenseManager.FindFeatures(new List<int>(), true);
            var featureInfo = XmlUtil.GetHaspInfo(xmlFeatureInfo);
            // Host keys not in haspIDs are removed from featureInfo in place, so only the selected
            // keys are processed below.
            foreach (var host in featureInfo.Hosts)
            {
                host.HostKeys.RemoveAll(x => !haspIDs.Contains(x.Id));
            }

            var hostkeys = featureInfo.Hosts.SelectMany(x => x.HostKeys);
            foreach (var hostkey in hostkeys)
            {
                string c2VContent = _licenseManager.GetHostData(hostkey.Id, hostkey.Type, true);
                // Keys with no host data are skipped without a request or a progress step.
                if (!string.IsNullOrEmpty(c2VContent))
                {
                    progressState?.Report(new ProgressState(currentStep * steps,
                        string.Format(Resources.Update_CheckingForUpdatesForItem, hostkey.Id), ProgressMessageType.Info, false));

                    // Each Thread.Sleep blocks the worker thread for one second between reports.
                    System.Threading.Thread.Sleep(1000);

                    var result = await RequestLicenseUpdate(appVersion, featureId, c2VContent);
                    results.Add(result);

                    // A red status or missing data counts as a failure; the message's sentences
                    // are split onto separate lines for display.
                    if (result.ResultStatus == (int)HttpColorResult.Red || result.DataToApply == null)
                    {
                        //Error if response not success
                        var tempMessage = result.Message.Replace(". ", ".\r\n");
                        var message = Resources.General_UpdateFailed + "\r\n" + tempMessage;

                        progressState?.Report(new ProgressState(currentStep * steps, message,
                            ProgressMessageType.Error, false));

                        System.Threading.Thread.Sleep(1000);

                        currentStep++;
                    }
                    else if (result.DataToApply.Length == 0)
                    {
                        progressState?.Report(new ProgressState(currentStep * steps, Resources.Update_NoUpdates, ProgressMessageType.Info, false));
                        System.Threading.Thread.Sleep(1000);

                        currentStep++;
                    }
                    else
                    {
                        // Each returned update is applied in order; a failed apply reports 100
                        // with an error, but the loop goes on with the next update and key.
                        for (var i = 0; i < result.DataToApply.Length; i++)
                        {
                            var dataToApply = result.DataToApply[i];

                            progressState?.Report(new ProgressState(currentStep * steps,
                                string.Format(Resources.General_ApplyingUpdates, i + 1,
                                    result.DataToApply.Length), ProgressMessageType.Info, false));

                            var applyResult = ApplyV2CContent(dataToApply);
                            if (!applyResult.Success)
                            {
                                progressState?.Report(new ProgressState(100, Resources.General_UpdateFailed,
                                    ProgressMessageType.Error, false));
                            }
                            else
                            {
                                progressState?.Report(new ProgressState(currentStep * steps,
                                    Resources.General_UpdateSuccessful, ProgressMessageType.Info, false));
                            }

                            System.Threading.Thread.Sleep(1000);

                            currentStep++;
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Returns true when at least one response had a yellow status and at least one response
        /// carried non-empty update data; these need not be the same response.
        /// </summary>
        private async Task<bool> UpdateHaspKeysWithProgress(string[] args, IProgress<ProgressState> progressState,
            CancellationTokenSource cts,
            IEnumerable<string> haspIDs)
        {
            var ct = cts?.Token;
            if (ct != null && ct.Value.IsCancellationRequested)
            {
                progressState?.Report(new ProgressState(100, Resources.Update_LicenseUpdateCancelled, ProgressMessageType.Info, false));
                return false;
            }

            var updatesResult = false;

            // With no IDs nothing is requested, and the run ends reporting no updates.
            if (haspIDs.Count() == 0)
            {
                progressState?.Report(new ProgressState(100, Resources.Update_CheckingForUpdatesForSelectedItems, ProgressMessageType.Info, false));
            }
            else
            {
                var results = await TryHaspKeyUpdate(args, haspIDs, progressState);
                var apiResults = results.Select(r => r.ResultStatus);
                if (apiResults.Any(rs => rs.Equals((int)HttpColorResult.Yellow))
                    && results.Any(rs => rs.DataToApply != null && rs.DataToApply.Length != 0))
                {
                    updatesResult = true;
                }

                // Cancellation is checked only after the whole batch of keys has finished.
                if (ct != null && ct.Value.IsCancellationRequested)
                {
                    progressState?.Report(new ProgressState(100, Resources.Update_LicenseUpdateCancelled, ProgressMessageType.Info, false));
                    return updatesResult;
                }
            }

            if (updatesResult)
            {
                progressState?.Report(new ProgressState(100, Resources.Update_CompletedSuccessfully, ProgressMessageType.Info, false));
            }
            else
            {
                progressState?.Report(new ProgressState(100, Resources.Update_NoUpdates, ProgressMessageType.Info, false));
            }

            return updatesResult;
        }

        #endregion
    }
}
