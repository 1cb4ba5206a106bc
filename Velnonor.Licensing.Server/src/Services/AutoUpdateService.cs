/*
 * Runs a periodic license update as a hosted service. On start it runs one check, then a
 * System.Timers.Timer fires every day, or every minute when the AutoUpdateTimer experimental
 * feature is active, but only while at least one client is connected. Heartbeat notifications stop
 * the timer when the connected-client count drops to zero, and run a check and restart the timer
 * when it rises from zero. Each check compares the last update date in the service settings with
 * the configured periodicity. If an update is due, it passes the ids of matching cached licenses
 * to the update manager and then stores the new date.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.ExperimentalFeatures;
using Velnonor.Licensing.Persistence.Repositories;
using Microsoft.Extensions.Hosting;
using Velnonor.Licensing.Server.Managers;
using Velnonor.Licensing.Server.Managers.HeartBeat;
using System.Timers;
using System.Reactive.Disposables;
using System.Linq;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.Core.LicensingSettings;
using VELNONOR.Rx.Extensions;

namespace Velnonor.Licensing.Server.Services
{
    /// <summary>
    /// This class raises when the process of updating licenses need to be started.
    /// It doesn't know the rules of licenses update. It delegates that responsibility on the <see cref="ILicensingUpdateManager"/> class.
    /// It just executes the process after a certain number of days the last update took place (at least once a day).
    /// </summary>
    class AutoUpdateService : IHostedService
    {
        /// <summary>
        /// Holds the heartbeat subscription so StopAsync can end it with one Dispose call.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        private readonly IExperimentalFeature _experimentalFeatureApi;
        private readonly IRepositoryFactory _repositoryFactory;
        private readonly ISystemTime _systemTime;
        private readonly ILicensingUpdateManager _updateManager;
        private readonly IRealTimeCache _realTimeCache;
        private readonly IHeartBeatManager _heartBeatManager;
        /// <summary>
        /// Created in StartAsync and set to null in StopAsync; the start and stop helpers check for
        /// null so they do nothing when no timer exists.
        /// </summary>
        private System.Timers.Timer _checkTimer;

        public AutoUpdateService(
            IRepositoryFactory repositoryFactory,
            IExperimentalFeature experimentalFeatureApi, 
            ISystemTime systemTime,
            ILicensingUpdateManager updateManager,
            IRealTimeCache realTimeCache,
            IHeartBeatManager heartBeatManager)
        {
            _updateManager = updateManager;
            _experimentalFeatureApi = experimentalFeatureApi;
            _systemTime = systemTime;
            _realTimeCache = realTimeCache;
            _heartBeatManager = heartBeatManager;
            _repositoryFactory = repositoryFactory;
        }

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            // The first check runs before the subscription or timer exist, so a fresh start does
            // not wait a full interval for its first update.
            await UpdateLicensesAsync();

            var checkInterval = TimeSpan.FromDays(1);
            // Example: with the feature active the timer interval is 60,000 ms instead of
            // 86,400,000 ms.
            if (_experimentalFeatureApi.GetIsActive(ExperimentalFeaturesNames.AutoUpdateTimer)) {
                checkInterval = TimeSpan.FromMinutes(1);
            }

            // Subscribing before the timer is created means a client-count change arriving in
            // between only runs the update, because StartTimerIfRequired does nothing while the
            // timer is null.
            SubscribeToHeartBeatManager();

            _checkTimer = new System.Timers.Timer(checkInterval.TotalMilliseconds);
            _checkTimer.Elapsed += OnCheckTimerElapsed;
            // Starts only if a client is already connected; otherwise the heartbeat subscription
            // starts it when the count rises from zero.
            StartTimerIfRequired();
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            StopTimerIfRequired();
            _checkTimer.Dispose();
            _checkTimer = null;

            // Ending the subscription keeps a later client-count change from restarting the
            // stopped timer.
            _disposables?.Dispose();

            return Task.CompletedTask;
        }

        private void SubscribeToHeartBeatManager()
        {
            _heartBeatManager.ConnectedClients.Subscribe(async (connectedClients) =>
            {
                // Only transitions matter: 3 to 0 stops the timer, 0 to 2 runs a check at once and
                // restarts the timer, and 2 to 5 or 0 to 0 does nothing.
                if (connectedClients.Current == 0 && connectedClients.Previous > 0) {
                    StopTimerIfRequired();
                } else if (connectedClients.Current > 0 && connectedClients.Previous == 0) {
                    await UpdateLicensesAsync();
                    StartTimerIfRequired();
                }
            })
            .AddToDisposables(_disposables);
        }

        private void StartTimerIfRequired()
        {
            if (_checkTimer != null && !_checkTimer.Enabled) {
                // Reads the current count from the heartbeat manager, so this method never starts
                // the timer while no client is connected.
                if (_heartBeatManager.CurrentConnectedClients.Current > 0) {
                    _checkTimer.Start();
                }
            }
        }

        private void StopTimerIfRequired()
        {
            if (_checkTimer != null && _checkTimer.Enabled) {
                _checkTimer.Stop();
            }
        }

        /// <summary>
        /// The returned task completes when UpdateLicenses returns to its caller, which for an
        /// async void method happens at its first incomplete await, so awaiting it does not wait
        /// for the update manager call to finish.
        /// </summary>
        private Task UpdateLicensesAsync() {
            return Task.Factory.StartNew(UpdateLicenses);
        }

        private async void UpdateLicenses()
        {
            // Read once so the due check and the stored LastAutoUpdateDate use the same instant.
            DateTime currentDateTime = _systemTime.GetCurrentTimeInUtc();

            ISettingsRepository settingsRepository = _repositoryFactory.CreateSettingsRepository();
            if (! RequireLicensesUpdate(currentDateTime, settingsRepository)) {
                return;
            }

            var cachedLicenses = _realTimeCache.Licenses.Items;

            // Keeps only cached licenses whose host name matches this machine and whose first
            // product has ParentId "0", and sends just their ids.
            List<string> realTimeLicensesToUpdate =
                cachedLicenses
                    .Where(IsValidLicenseToUpdate)
                    .Select(lic => lic.Id)
                    .ToList();

            await _updateManager.UpdateLicensesAsync(realTimeLicensesToUpdate);
            // Written only after the update call completes, so an exception from that call skips
            // this write and the next check treats the update as still due; the date is saved with
            // DateTime.ToString in the current culture's format.
            settingsRepository.Update("LastAutoUpdateDate", currentDateTime.ToString());
        }

        private bool RequireLicensesUpdate(DateTime currentDateTime, ISettingsRepository settingsRepository)
        {
            // Indicates if the license update was executed before, taking into account the periodicity configured
            ServiceSettings settings = settingsRepository.GetServiceSettings();
            // Settings give the period in days; with the experimental feature on, it is a fixed 2
            // minutes, so a one-minute timer updates roughly every third tick.
            TimeSpan periodicity = GetPeriodicityUpdate(settings);

            var updateStillNotExecuted = currentDateTime.Subtract(settings.LastAutoUpdateDate) > periodicity;
            if (_experimentalFeatureApi.GetIsActive(ExperimentalFeaturesNames.AutoUpdateTimer)) {
                return updateStillNotExecuted;
            }

            // To avoid execute the process of updating the licenses several times a day, we are comparing the date without
            // including time.

            currentDateTime = currentDateTime.Date;
            // The comparison is strict: with a periodicity of 1 day and a last update on Monday,
            // Tuesday minus Monday is exactly 1 day and not greater, so the next update comes on
            // Wednesday.
            return (currentDateTime.Subtract(settings.LastAutoUpdateDate.Date) > periodicity);
        }

        private TimeSpan GetPeriodicityUpdate(ServiceSettings settings)
        {
            if (!_experimentalFeatureApi.GetIsActive(ExperimentalFeaturesNames.AutoUpdateTimer)) {
                return TimeSpan.FromDays(settings.AutoUpdatePeriodicity);
            }

            // Just for testing purpose. In this case, the timmer will raises every minute.
            return TimeSpan.FromMinutes(2);
        }

        private static bool IsValidLicenseToUpdate(LicenseModel licenseModel)
        {
            // Host names are compared case-insensitively through ToLower; First() throws if a
            // cached license has no products.
            return licenseModel.HostName.ToLower() == EnvironmentHelper.MachineName.ToLower() &&
                   licenseModel.Products.First().ParentId == "0";
        }

        /// <summary>
        /// Stops the timer while the handler runs so the next interval counts from its end, then
        /// restarts it only if a client is still connected.
        /// </summary>
        private async void OnCheckTimerElapsed(object sender, ElapsedEventArgs e)
        {
            StopTimerIfRequired();

            // Just twice checks, needed to known if there are UIs still connected
            if (_heartBeatManager.CurrentConnectedClients.Current > 0) {
                await UpdateLicensesAsync();
            }

            StartTimerIfRequired();
        }
    }
}
