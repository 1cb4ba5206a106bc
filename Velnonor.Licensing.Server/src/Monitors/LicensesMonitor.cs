/*
 * Polls the license driver and mirrors its licenses into the real-time cache and the app manager.
 * A 3-second timer fires CheckEvent while at least one heartbeat client is connected. Each Check
 * keeps the hasp service running, applies product definitions once and reads the driver heartbeat,
 * sending the driver status when it changed. When the driver is alive, the check either loads the
 * cache on first use or diffs cache against driver by license id. Update-manager events are
 * relayed to the app as license status changes, and the end of an update triggers an immediate
 * check. _driverStatus holds the last seen status and is the baseline for change detection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Velnonor.Licensing.Core.Comparers;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Monitor;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.ExperimentalFeatures;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Server.Clients;
using Velnonor.Licensing.Server.Logic;
using Velnonor.Licensing.Server.Managers;
using Velnonor.Licensing.Server.Managers.HeartBeat;
using Velnonor.Licensing.Server.Models;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Managers;
using ISentinelConfigurationManager = Velnonor.Licensing.Sentinel.Managers.ISentinelConfigurationManager;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.ServerToApp;
using VELNONOR.Rx.Extensions;
using Microsoft.Extensions.Hosting;
using Timer = System.Timers.Timer;

namespace Velnonor.Licensing.Server.Monitors;

internal class LicensesMonitor : IHostedService
{
    /// <summary>
    /// The last driver status stored by Check; it is EmptyDriverStatus until the first check runs.
    /// </summary>
    public DriverStatus Status => _driverStatus;

    private static readonly TimeSpan _haspServiceStartTimeout = TimeSpan.FromSeconds(5);
    private const string HaspServiceName = "hasplms";
    /// <summary>
    /// Null when the constructor gets setCheckTimer false. Every timer call goes through ?., so
    /// checks then run only on client connect or update end.
    /// </summary>
    private readonly Timer? _checkTimer;

    private readonly ILogicLicenseManager _logicLicenseManager;
    private readonly ILicensingServerToAppClient _appClient;
    private readonly ILicensingManagerUi _licensingManagerUi;

    private readonly IRealTimeCachePublisher _realTimeCachePublisher;
    private readonly IRealTimeCache _realTimeCache;

    /// <summary>
    /// Holds the heartbeat subscription and is disposed in StopAsync.
    /// </summary>
    private readonly CompositeDisposable _disposables = [];

    /// <summary>
    /// Baseline for change detection: GetCurrentDriverStatus logs changes and
    /// SendDriverStatusIfRequired sends them only against this value.
    /// </summary>
    private DriverStatus _driverStatus;
    private readonly IHeartBeatManager _heartBeatManager;
    private readonly ILicensingUpdateManager _updateManager;
    private readonly ISentinelConfigurationManager _configurationManager;
    private readonly IMapper _mapper;

    /// <summary>
    /// Cleared once the staging message is shown successfully, so after that success it is not
    /// shown again by this instance.
    /// </summary>
    private bool _showStagingMessage;
    /// <summary>
    /// Set after the first attempt to apply product definitions, whether or not that attempt
    /// succeeded.
    /// </summary>
    private bool _appliedConfigurationFiles;
    private readonly bool _alwaysSendDriverStatusToAppManager;

    public LicensesMonitor(ILogicLicenseManager logicLicenseManager, ILicensingServerToAppClient appClient,
        ILicensingManagerUi licensingManagerUi, IRealTimeCachePublisher realTimeCachePublisher,
        IRealTimeCache realTimeCache, IExperimentalFeature expFeatureApi, IHeartBeatManager heartBeatManager,
        ILicensingUpdateManager updateManager, ISentinelConfigurationManager configurationManager, IMapper mapper, bool setCheckTimer = true)
    {
        _logicLicenseManager = logicLicenseManager;
        _appClient = appClient;
        _licensingManagerUi = licensingManagerUi;

        _realTimeCachePublisher = realTimeCachePublisher;
        _realTimeCache = realTimeCache;

        _heartBeatManager = heartBeatManager;
        _updateManager = updateManager;
        _configurationManager = configurationManager;

        // Feature flags are read once here, so later changes to them are not seen by this
        // instance.
        _showStagingMessage = expFeatureApi.GetIsActive(ExperimentalFeaturesNames.EnvironmentStaging);

        _alwaysSendDriverStatusToAppManager =
            expFeatureApi.GetIsActive(ExperimentalFeaturesNames.AlwaysSendDriverStatusToAppManager);

        _driverStatus = DriverStatus.EmptyDriverStatus;
        _mapper = mapper;

        if (setCheckTimer)
        {
            // The interval is 3000 ms. CheckEvent stops and restarts the timer around each check,
            // so the next tick comes 3 s after a check ends.
            _checkTimer = new Timer(TimeSpan.FromSeconds(3).TotalMilliseconds);
            _checkTimer.Elapsed += CheckEvent;
        }
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // The subscription is made before the timer starts so later changes in connected clients
        // stop or resume polling. StartTimer starts nothing when no client is connected yet.
        SubscribeToHeartBeatManager();
        StartTimer();
        _updateManager.LicenseQueued += OnUpdateManagerLicenseQueued;
        _updateManager.LicenseUpdateStart += OnUpdateManagerLicenseUpdateStart;
        _updateManager.LicenseUpdateEnd += OnUpdateManagerLicenseUpdateEnd;

        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        _updateManager.LicenseQueued -= OnUpdateManagerLicenseQueued;
        _updateManager.LicenseUpdateStart -= OnUpdateManagerLicenseUpdateStart;
        _updateManager.LicenseUpdateEnd -= OnUpdateManagerLicenseUpdateEnd;

        StopTimer();
        _disposables?.Dispose();

        return Task.CompletedTask;
    }

    private void SubscribeToHeartBeatManager()
    {
        _heartBeatManager.ConnectedClients.Subscribe(connectedClients =>
        {
            // Reacts only to transitions: 2 -> 0 stops polling and 0 -> 3 runs a check at once,
            // which then restarts the timer. 2 -> 3 or 0 -> 0 does nothing.
            if (connectedClients.Current is 0 && connectedClients.Previous > 0)
            {
                Log.For(this).Debug("Stopping, no more clients are connected");
                StopTimer();
            }
            else if (connectedClients.Current > 0 && connectedClients.Previous is 0)
            {
                Log.For(this).Debug("Resuming, a new client has connected");
                CheckEvent(this, null);
            }
        }).AddToDisposables(_disposables);
    }

    private void StartTimer()
    {
        // Reads the live client count rather than an event value, so a check that ends after the
        // last client left does not restart the timer.
        if (_heartBeatManager.CurrentConnectedClients.Current > 0)
        {
            _checkTimer?.Start();
        }
    }

    private void StopTimer() => _checkTimer?.Stop();

    /// <summary>
    /// The timer is stopped for the duration of Check so a slow check cannot overlap with the next
    /// elapsed event; it is restarted only if clients remain connected, also after a check that threw.
    /// </summary>
    private void CheckEvent(object sender, System.Timers.ElapsedEventArgs? e)
    {
        StopTimer();
        try
        {
            Check();
        }
        finally
        {
            StartTimer();
        }
    }

    private void OnUpdateManagerLicenseQueued(object sender, string containerId)
    {
        // Relays the queueing, and below the start, of a container update to the app as a license
        // status change keyed by the container id.
        _appClient.LicenseStatusChanged(new LicenseStatusChangedRequest
        {
            LicenseId = containerId, Status = LicenseUpdateStatusEnum.LicenseStatusUpdateQueued,
        });
    }

    private void OnUpdateManagerLicenseUpdateStart(object sender, string containerId)
    {
        _appClient.LicenseStatusChanged(new LicenseStatusChangedRequest
        {
            LicenseId = containerId, Status = LicenseUpdateStatusEnum.LicenseStatusUpdating,
        });
    }

    private void OnUpdateManagerLicenseUpdateEnd(object sender, LicenseUpdateResultModel e)
    {
        // Runs a full check synchronously first, so the cache and the app hold the updated license
        // data before the Ready status and the mapped result are sent.
        CheckEvent(sender, null);

        _appClient.LicenseStatusChanged(new LicenseStatusChangedRequest
        {
            LicenseId = e.Id, Status = LicenseUpdateStatusEnum.LicenseStatusReady,
        });

        _appClient.LicenseUpdateResult(new LicenseUpdateResultRequest
        {
            LicenseId = e.Id, Result = _mapper.Map<UpdateResultEnum>(e.Status),
        });
    }

    internal void Check()
    {
        // Only ApplyHaspConfiguration among these three steps has no catch of its own; if it
        // throws, the rest of this check is skipped.
        NotifyIfOnStagingEnvironment();
        HaspServiceHeartBeatCheck();
        ApplyHaspConfiguration();

        var nextDriverStatus = GetCurrentDriverStatus();

        // Must run before _driverStatus is overwritten, because it compares against the previous
        // status to decide whether to send.
        SendDriverStatusIfRequired(nextDriverStatus);

        _driverStatus = nextDriverStatus;

        // When the driver is not alive, only the status is sent and the cache keeps its last
        // licenses.
        if (nextDriverStatus.Alive)
        {
            IEnumerable<LicenseModel>? currentLicenses = null;

            try
            {
                var licenseWatch = Stopwatch.StartNew();
                currentLicenses = _logicLicenseManager.GetLicensesInfo();
                licenseWatch.Stop();
                // Reads slower than 10 s are logged as warnings; faster ones are logged only at
                // Verbose.
                if (licenseWatch.Elapsed > TimeSpan.FromSeconds(10))
                {
                    Log.For(this).Warning("Got Licenses Information in [{time}] (abnormal time, more than 10 seconds)",
                        licenseWatch.Elapsed);
                }
                else
                {
                    Log.For(this).Verbose("Got Licenses Information in [{time}]", licenseWatch.Elapsed);
                }

                // if cache is off it need to be loaded
                if (_realTimeCache.CurrentCacheState is CacheState.NotInitialized)
                {
                    // On first load, the cache is replaced with the full list and the status is
                    // resent with AreLicensesInitialized true. Example: on the first check after
                    // start with the driver alive, the status went out above with false; this
                    // second status differs from it and is sent too.
                    Log.For(this).Debug("Total licenses found [{nextCount}]", currentLicenses?.Count());
                    _realTimeCachePublisher.Reset();
                    _realTimeCachePublisher.Initialize(currentLicenses.ToList());

                    var newStatus = new DriverStatus(
                        alive: nextDriverStatus.Alive,
                        statusCode: nextDriverStatus.StatusCode,
                        localizedDescription: nextDriverStatus.LocalizedDescription,
                        areLicensesInitialized: true);

                    SendDriverStatusIfRequired(newStatus);

                    _driverStatus = newStatus;
                }
                else
                {
                    // A snapshot of the cache taken before the diff, so the three diffs below all
                    // compare against the same previous list while the cache is being changed.
                    var previousLicenses = _realTimeCache.Licenses.Items.ToList();

                    Log.For(this).Verbose("Total licenses found [{count}] => [{nextCount}]",
                        previousLicenses.Count, currentLicenses?.Count());

                    // With both lists empty there is nothing to diff and no message is sent.
                    if (previousLicenses.Any() || currentLicenses.Any())
                    {
                        // Licenses are matched by id only. Example: with cache ids {A, B} and
                        // driver ids {B, C}, A is removed, C is added, and B goes to the update
                        // check.
                        CheckForRemovedLicenses(previousLicenses, currentLicenses);
                        CheckForAddedLicenses(previousLicenses, currentLicenses);
                        CheckForUpdatedLicenses(previousLicenses, currentLicenses);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while reading or diffing licenses is logged and dropped.
                // _driverStatus has already been updated, and the next check diffs again from the
                // cache.
                Log.For(this).Here(e).Error(e, string.Empty);
            }
        }
    }

    private void NotifyIfOnStagingEnvironment()
    {
        if (!_showStagingMessage)
        {
            return;
        }

        try
        {
            var result = _licensingManagerUi.ShowMessage(
                new ShowMessageRequest
                {
                    Message = "You are connected to Staging environment", Title = "Environment",
                    Type = MessageType.MessageInfo,
                },
                Guid.Empty);

            // A null reply, or one without success, leaves the flag set, so the message is tried
            // again on the next check.
            if (result.Result?.Success ?? false)
            {
                _showStagingMessage = false;
            }
        }
        catch (Exception e)
        {
            Log.For(this).Here(e).Error(e, string.Empty);
        }
    }

    private static void HaspServiceHeartBeatCheck()
    {
        ServiceController ctrl;
        try
        {
            ctrl = new ServiceController(HaspServiceName);

            // If the service is already running, nothing is logged.
            if (ctrl.Status == ServiceControllerStatus.Running)
            {
                return;
            }

            ctrl.Start();
            // Waits up to 5 s; on timeout WaitForStatus throws, which lands in the catch below.
            ctrl.WaitForStatus(ServiceControllerStatus.Running, _haspServiceStartTimeout);
        }
        catch (Exception e)
        {
            // Also when the service is missing or there is no service control manager (not
            // Windows): the check goes on without it.
            Log.For(typeof(LicensesMonitor))
                .Error("Error while attempting to restart {name} service: {error}", HaspServiceName, e.Message);
            return;
        }

        // ServiceController caches Status, so Refresh is needed to log the state after the start
        // attempt rather than the state read before it.
        ctrl.Refresh();
        Log.For(typeof(LicensesMonitor))
            .Information("Attempted to restart {name} service. Service status is {status}", HaspServiceName,
                ctrl.Status);
    }

    private void ApplyHaspConfiguration()
    {
        if (_appliedConfigurationFiles)
        {
            return;
        }

        // Both definitions are applied before either result is checked, so a failed first call
        // does not skip the second.
        var velnonorResult = _configurationManager.SetVelnonorProductDefinitions();
        var buildItResult = _configurationManager.SetBuildItProductDefinitions();
        // Set before the results are inspected, so a failed result is logged once and not retried.
        // A throw from either call leaves the flag unset, and the next check tries again.
        _appliedConfigurationFiles = true;

        if (velnonorResult.Data && buildItResult.Data)
        {
            Log.For(this).Information("Successfully applied product definitions");
        }
        else
        {
            Log.For(this).Error("Unable to apply product definitions {velnonorStatus} {buildItStatus}", velnonorResult.Status,
                buildItResult.Status);
        }
    }

    private DriverStatus GetCurrentDriverStatus()
    {
        // Get driver status
        Log.For(this).Verbose("Updating Driver status");
        var sentinelStatus = _logicLicenseManager.HeartBeat();
        // AreLicensesInitialized is true only in the Initialized cache state.
        var initialized = _realTimeCache.CurrentCacheState is CacheState.Initialized;

        var nextDriverStatus = new DriverStatus(
            alive: sentinelStatus.Alive,
            statusCode: sentinelStatus.StatusCode,
            localizedDescription: sentinelStatus.LocalizedDescription,
            areLicensesInitialized: initialized);

        // The comparison with the stored status is used only for logging here; sending is decided
        // separately in SendDriverStatusIfRequired.
        if (_driverStatus.Equals(nextDriverStatus))
        {
            Log.For(this).Verbose("Driver status is unchanged");
        }
        else
        {
            Log.For(this)
                .Debug(
                    "Driver state changed\r\n" +
                    "IsAlive [{alive}] => [{nextAlive}]\r\n" +
                    "StatusCode [{statusCode}] => [{nextStatusCode}]\r\n" +
                    "LocalizedDescription [{desc}] => [{nextDesc}]\r\n" +
                    "AreLicensesInitialized [{init}] => [{nextInit}]",
                    _driverStatus.Alive, nextDriverStatus.Alive,
                    _driverStatus.StatusCode, nextDriverStatus.StatusCode,
                    _driverStatus.LocalizedDescription, nextDriverStatus.LocalizedDescription,
                    _driverStatus.AreLicensesInitialized, nextDriverStatus.AreLicensesInitialized);
        }

        return nextDriverStatus;
    }

    private void SendDriverStatusIfRequired(DriverStatus currentDriverStatus)
    {
        // Sent on change, or every check when the AlwaysSendDriverStatusToAppManager feature is active.
        if (!currentDriverStatus.Equals(_driverStatus) || _alwaysSendDriverStatusToAppManager)
        {
            _appClient.DriverStatus(
                new DriverStatusRequest
                {
                    IsAlive = currentDriverStatus.Alive,
                    StatusCode = currentDriverStatus.StatusCode,
                    LocalizedDescription = currentDriverStatus.LocalizedDescription,
                    AreLicensesInitialized = currentDriverStatus.AreLicensesInitialized,
                }
            );
        }
    }

    private void CheckForRemovedLicenses(IEnumerable<LicenseModel> previousLicenses,
        IEnumerable<LicenseModel> currentLicenses)
    {
        // Except yields distinct licenses whose id is in the cache but not in the driver list.
        // These are removed from the cache by id and sent to the app as full license messages.
        var removedLics = previousLicenses.Except(currentLicenses, new LicenseModelIdEqualityComparer()).ToList();
        if (removedLics.Any())
        {
            Log.For(this).Verbose("Removed Licenses [{count}]", removedLics.Count);
            _realTimeCachePublisher.Remove(removedLics.Select(lic => lic.Id).ToList());

            var removeMsg = new LicensesRemovedRequest();
            removeMsg.Licenses.AddRange(_mapper.Map<IEnumerable<LicenseMsg>>(removedLics));

            _appClient.LicensesRemoved(removeMsg);
        }
    }

    private void CheckForAddedLicenses(IEnumerable<LicenseModel> previousLicenses,
        IEnumerable<LicenseModel> currentLicenses)
    {
        // Driver licenses whose id the cache lacks. AddOrUpdate stores them, and the app receives
        // them as added.
        var newLics = currentLicenses.Except(previousLicenses, new LicenseModelIdEqualityComparer()).ToList();
        if (newLics.Any())
        {
            Log.For(this).Verbose("New Licenses [{count}]", newLics.Count);
            _realTimeCachePublisher.AddOrUpdate(newLics);

            var newMsg = new LicensesAddedRequest();
            newMsg.Licenses.AddRange(_mapper.Map<IEnumerable<LicenseMsg>>(newLics));

            _appClient.LicensesAdded(newMsg);
        }
    }

    private void CheckForUpdatedLicenses(IEnumerable<LicenseModel> previousLicenses,
        IEnumerable<LicenseModel> currentLicenses)
    {
        // The pairs returned here are written to the cache through each pair's second item, and
        // are sent to the app as change records mapped from the whole pair.
        var updatedLics = LicenseModelListComparer.IntersectByIdOnlyNotEqual(previousLicenses, currentLicenses);
        if (updatedLics.Any())
        {
            Log.For(this).Verbose("Updated Licenses [{count}]", updatedLics.Count());
            _realTimeCachePublisher.AddOrUpdate(updatedLics.Select(tuple => tuple.Item2).ToList());

            var changeMsg = new LicensesChangedRequest();
            changeMsg.Changes.AddRange(_mapper.Map<IEnumerable<LicenseChange>>(updatedLics));

            _appClient.LicensesChanged(changeMsg);
        }
    }
}
