/*
 * Runs as a hosted background service that checks the license driver every two seconds and keeps
 * the real-time license cache and the connected app in step with it. Each tick stops the timer,
 * runs Check, and restarts the timer afterwards. Check may show a staging notice, asks for the
 * license manager service to be started, and sends a driver status to the app only when it differs
 * from the last one. While the driver is alive, the first tick after StartAsync seeds the cache
 * from the current licenses. Later ticks compare the cache with fresh licenses by Id and publish
 * removed, added and changed ones to both the cache and the app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.ExperimentalFeatures;
using Velnonor.Licensing.Logic;
using Velnonor.Licensing.Server.Clients;
using Velnonor.Licensing.Server.Converters;
using Velnonor.Licensing.Service.Library.ServerToApp;
using VELNONOR.Utils.Diagnostics;
using Microsoft.Extensions.Hosting;
using Timer = System.Timers.Timer;

namespace Velnonor.Licensing.Server.Monitors
{
    public class LicensingMonitor : IHostedService
    {
        private readonly Timer _checkTimer;
        private readonly LicensingServerToAppClient _serverToAppClient;
        private readonly IRealTimeCachePublisher _realTimeCachePublisher;
        private readonly IRealTimeCache _realTimeCache;
        private readonly ILogicLicenseManager _logicLicenseManager;
        /// <summary>
        /// Last status computed by Check; it starts as the empty status, so the first real status
        /// is compared against it and sent if it differs.
        /// </summary>
        private DriverStatus _driverStatus;
        /// <summary>
        /// Cleared only after the app confirms the staging notice, so the notice is retried on
        /// every tick until then.
        /// </summary>
        private bool _showStagingMessage;
        /// <summary>
        /// 0 means the cache still has to be seeded from the license manager; StartAsync sets it to
        /// 0 and Check sets it to 1 after seeding.
        /// </summary>
        private long _isCacheInitialized; // only using Interlock methods in order to make it thread safe

        public LicensingMonitor(ILogicLicenseManager logicLicenseManager, LicensingServerToAppClient client,
            IRealTimeCachePublisher realTimeCachePublisher, IRealTimeCache realTimeCache,
            IExperimentalFeatureAPI expFeatureApi)
            : this(logicLicenseManager, client, realTimeCachePublisher, realTimeCache, expFeatureApi, true)
        { }

        // For Test purposes only
        internal LicensingMonitor(ILogicLicenseManager logicLicenseManager, LicensingServerToAppClient client,
            IRealTimeCachePublisher realTimeCachePublisher, IRealTimeCache realTimeCache,
            IExperimentalFeatureAPI expFeatureApi, bool setCheckTimer)
        {
            _logicLicenseManager = logicLicenseManager;
            _serverToAppClient = client;
            _realTimeCachePublisher = realTimeCachePublisher;
            _realTimeCache = realTimeCache;
            _showStagingMessage = expFeatureApi.GetIsActive(ExperimentalFeatures.ExperimentalFeatures.StagingMessage);
            _driverStatus = DriverStatus.EmptyDriverStatus;
            // When false no timer exists, so Check has to be called directly; StartAsync and
            // StopAsync both use the timer.
            if (setCheckTimer)
            {
                _checkTimer = new Timer(TimeSpan.FromSeconds(2).TotalMilliseconds);
                _checkTimer.Elapsed += CheckEvent;
            }
        }

        public DriverStatus Status => _driverStatus;

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // Resetting here makes every start reseed the cache on the first tick where the driver
            // is alive.
            Interlocked.Exchange(ref _isCacheInitialized, 0);

            _checkTimer.Start();

            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            _checkTimer.Stop();

            return Task.CompletedTask;
        }

        private void CheckEvent(object sender, ElapsedEventArgs e)
        {
            // In order to prevent overlaps
            _checkTimer.Stop();

            try
            {
                // Exceptions from Check are traced instead of escaping, and finally restarts the
                // timer either way, so one failed tick does not end monitoring.
                Check();
            }
            catch (Exception exception)
            {
                TraceUtil.TraceIt("HeartBeat - Check error [" + exception.Message + "]");
            }
            finally
            {
                _checkTimer.Start();
            }
        }

        public void Check()
        {
            NotifyIfOnStagingEnvironment();

            HaspServiceHeartBeatCheck();

            var newDriverStatus = GetCurrentDriverStatus();
            // The comparison must happen before _driverStatus is overwritten; if the two lines
            // were swapped the statuses would always compare equal and nothing would be sent.
            SendDriverStatusIfRequired(newDriverStatus);
            _driverStatus = newDriverStatus;
            // To avoid issues, if the Driver/License not found then leave the process
            // Doing this check avoid issues with other checks down the road maintaining licensing integrity
            if (!newDriverStatus.Alive)
            {
                return;
            }

            var currentLicenses = _logicLicenseManager.GetLicensesInfo();
            try
            {
                // Read through Interlocked to pair with the Exchange calls in StartAsync and
                // below.
                var cacheInitialized = Interlocked.Read(ref _isCacheInitialized);
                if (cacheInitialized == 0)
                {
                    // Reset comes before Initialize, so the cache holds only the licenses read in
                    // this tick.
                    _realTimeCachePublisher.Reset();
                    _realTimeCachePublisher.Initialize(currentLicenses.ToList());
                    Interlocked.Exchange(ref _isCacheInitialized, 1);

                    // Same driver fields with AreLicensesInitialized forced to true; it is sent
                    // only if it differs from the status stored just above, for example when the
                    // cache was not yet active at that point.
                    var newStatusWithInitializedLicenses = new DriverStatus(newDriverStatus.Alive,
                        newDriverStatus.StatusCode, newDriverStatus.LocalizedDescription, true);
                    SendDriverStatusIfRequired(newStatusWithInitializedLicenses);
                    _driverStatus = newStatusWithInitializedLicenses;
                }
                else
                {
                    // The previous state comes from the cache and is copied once, so all three
                    // comparisons below work on the same list.
                    var previousLicenses = _realTimeCache.Licenses.Items.ToList();

                    TraceUtil.TraceIt($"HeartBeat - Licenses - Previous (nr.) [{previousLicenses.Count()}]");
                    TraceUtil.TraceIt($"HeartBeat - Licenses - Current (nr.) [{currentLicenses?.Count()}]");
                    // With both sides empty there is nothing to compare, so the three checks are
                    // skipped.
                    if (previousLicenses.Any() || currentLicenses.Any())
                    {
                        // Example by Id: previous A, B and current B, C gives A removed, C added,
                        // and B reported as changed only if its two versions are not equal.
                        CheckForRemovedLicenses(previousLicenses, currentLicenses);
                        CheckForAddedLicenses(previousLicenses, currentLicenses);
                        CheckForUpdatedLicenses(previousLicenses, currentLicenses);
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
                TraceUtil.TraceIt("HeartBeat - Sentinel LDK License Manager check error [" + exception.Message + "]");
            }
        }

        private void NotifyIfOnStagingEnvironment()
        {
            if (_showStagingMessage)
            {
                try
                {
                    var reply = _serverToAppClient.ShowMessage(new ShowMessageRequest
                    {
                        Message = "You are connected to a Staging environment",
                        Title = "Environment",
                        Type = MessageType.Information,
                    }, Guid.Empty.ToString());

                    // A failed reply leaves the flag set, so the next tick tries again.
                    if (reply.Success)
                    {
                        _showStagingMessage = false;
                    }
                }
                catch
                {
                    // Pipe not connected
                }
            }
        }

        // If the driver status is not different from the last one, we avoid sending it again
        private void SendDriverStatusIfRequired(DriverStatus currentDriverStatus)
        {
            // Relies on DriverStatus.Equals; a status equal to the last one stored produces no
            // message.
            if (!currentDriverStatus.Equals(_driverStatus))
            {
                SendDriverStatus(currentDriverStatus);
            }
        }

        private static void HaspServiceHeartBeatCheck()
        {
            // Called on every tick, before the driver status is read.
            ServiceControllerHelper.TryToStartService("hasplms", "Sentinel LDK License Manager");
        }

        private DriverStatus GetCurrentDriverStatus()
        {
            TraceUtil.TraceIt("HeartBeat - Updating Driver status");
            var sentinelStatus = _logicLicenseManager.HeartBeat();
            // The status combines the license manager heartbeat with whether the real-time cache
            // is active, so a change in cache state alone also counts as a new status.
            var cacheIsActive = _realTimeCache.CurrentCacheState == CacheState.CacheActive;
            var newStatus = new DriverStatus(sentinelStatus.Alive, sentinelStatus.StatusCode, sentinelStatus.LocalizedDescription,  cacheIsActive);

            // The comparison here only chooses what to trace; whether to send is decided
            // separately by the caller.
            if (_driverStatus.Equals(newStatus))
            {
                TraceUtil.TraceIt("HeartBeat - Driver status is unchanged");
            }
            else
            {
                TraceUtil.TraceIt($"HeartBeat - Driver status - Alive [{newStatus.Alive}]");
                TraceUtil.TraceIt($"HeartBeat - Driver status - StatusCode [{newStatus.StatusCode}]");
                TraceUtil.TraceIt("HeartBeat - Driver status - LocalizedDescription [" + newStatus.LocalizedDescription + "]");
                TraceUtil.TraceIt($"HeartBeat - Driver status - AreLicensesInitialized [{newStatus.AreLicensesInitialized}]");
            }

            return newStatus;
        }

        private void SendDriverStatus(DriverStatus driverStatus)
        {
            _serverToAppClient.DriverStatus(new DriverStatusRequest
            {
                IsAlive = driverStatus.Alive,
                StatusCode = driverStatus.StatusCode,
                LocalizedDescription = driverStatus.LocalizedDescription,
                AreLicensesInitialized = driverStatus.AreLicensesInitialized
            });
        }

        private void CheckForRemovedLicenses(IEnumerable<LicenseModel> previousLicenses, IEnumerable<LicenseModel> currentLicenses)
        {
            // we must check the diference that have Ids
            var removedLicenses = previousLicenses.Except(currentLicenses, new LicenseModelIdEqualityComparer());
            // Removed licenses leave the cache by Id, and the app receives their converted models.
            if (removedLicenses.Any())
            {
                TraceUtil.TraceIt($"HeartBeat - Removed Licenses (nr.) [{removedLicenses.Count()}]");
                _realTimeCachePublisher.Remove(removedLicenses.Select(lic => lic.Id).ToList());
                var request = new LicensesRemovedRequest();
                request.Licenses.AddRange(removedLicenses.Select(c => ModelConverter.Convert(c)));
                _serverToAppClient.LicensesRemoved(request);
            }
        }

        private void CheckForAddedLicenses(IEnumerable<LicenseModel> previousLicenses, IEnumerable<LicenseModel> currentLicenses)
        {
            // we must check the diference that have Ids
            var addedLicenses = currentLicenses.Except(previousLicenses, new LicenseModelIdEqualityComparer());
            // New licenses go into the cache through AddOrUpdate, the same call that is used for
            // changed ones.
            if (addedLicenses.Any())
            {
                TraceUtil.TraceIt($"HeartBeat - Added Licenses (nr.) [{addedLicenses.Count()}]");
                _realTimeCachePublisher.AddOrUpdate(addedLicenses.ToList());
                var request = new LicensesAddedRequest();
                request.Licenses.AddRange(addedLicenses.Select(c => ModelConverter.Convert(c)));
                _serverToAppClient.LicensesAdded(request);
            }
        }

        private void CheckForUpdatedLicenses(IEnumerable<LicenseModel> previousLicenses, IEnumerable<LicenseModel> currentLicenses)
        {
            // Pairs previous and current models that share an Id but are not equal; Item1 is the
            // previous version and Item2 the current one, as used for the cache update and the
            // change request.
            var updatedLicenses = LicenseModelListComparer.IntersectByIdOnlyNotEqual(previousLicenses, currentLicenses);
            if (updatedLicenses.Any())
            {
                TraceUtil.TraceIt($"HeartBeat - Updated Licenses (nr.) [{updatedLicenses.Count()}]");
                // Only the current version of each pair is written to the cache.
                _realTimeCachePublisher.AddOrUpdate(updatedLicenses.Select(tuple => tuple.Item2).ToList());
                var request = new LicensesChangedRequest();
                request.Changes.AddRange(updatedLicenses.Select(container => new LicenseChange() { Previous = ModelConverter.Convert(container.Item1), Current = ModelConverter.Convert(container.Item2) }));
                _serverToAppClient.LicensesChanged(request);
            }
        }
    }
}
