/*
 * Keeps the app's view of the licensing server current and relays license changes between the
 * server, a real-time cache and UI requests. A three-second timer repeatedly calls
 * CheckServerAsync, which queries the server's running state. If that call throws, it tries to
 * start the local service, up to five times. Each check ends by passing a DriverStatus to
 * InvokeOnDriverStateChanged, which resets the cache and starts a reload when availability or
 * license initialization changes. Handlers registered with the mediator either forward updates to
 * the server or write straight into the cache publisher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Threading;
using System.Diagnostics;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Core.Monitor;
using Velnonor.Licensing.Core.Notifications;
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.UI.Helpers;
using VELNONOR.Utils.Diagnostics;

namespace Velnonor.Licensing.BackgroundApp.Monitor
{
    public class LicensingMonitor : ILicensingMonitor
    {
        private DriverStatus _status;
        private readonly IRealTimeCachePublisher _realTimeCachePublisher;
        private readonly IRealTimeCache _realTimeCache;
        private readonly INotificationManager _notificationManager;
        /// <summary>
        /// Used as 0/1 flags through Interlocked. The cache counts as loaded only after
        /// LoadLicensesAsync has published a full list.
        /// </summary>
        private long _isCacheInitialized;
        private long _isLoadingCache;
        /// <summary>
        /// Reset to 0 after any successful server call and raised by one after each start attempt,
        /// so only consecutive failures count toward the limit.
        /// </summary>
        private long _numberOfTimesTriedToStartService;
        private bool _isTryingToStartService;
        private readonly long _maxNumberOfTimesToTryToStartService = 5;
        private readonly LicensingAppToServerAPI.LicensingAppToServerAPIClient _appToServerClient;
        private readonly System.Timers.Timer _checkTimer;

        public DriverStatus Status => _status;

        /// <summary>
        /// Builds a new snapshot on every read, so subscribers get the values as they were when the
        /// event was raised.
        /// </summary>
        public ServiceStatus ServiceStatus => new ServiceStatus
        {
            DriverStatus = _status,
            IsTryingToStartService = _isTryingToStartService,
            NumberOfAttemptsToStartService = (int)Interlocked.Read(ref _numberOfTimesTriedToStartService)
        };

        public EventHandler<LicensingChangeArgs> OnContainerAdded { set; get; }
        public EventHandler<LicensingChangeArgs> OnContainerRemoved { set; get; }
        public EventHandler<LicensingUpdateChangeArgs> OnContainerChanged { set; get; }
        public EventHandler<DriverStatus> OnDriverStateChanged { set; get; }
        public EventHandler<ServiceStatus> OnServiceStateChanged { set; get; }

        public LicensingMonitor(
            INotificationManager notificationManager,
            IRealTimeCachePublisher realTimeCachePublisher,
            IRealTimeCache realTimeCache,
            IAppToServerFactory appToServerFactory,
            IMediator mediator)
        {
            // The timer is created stopped. CheckServerAsync starts it in its finally block, and
            // the constructor's call below is the first such run.
            _checkTimer = new System.Timers.Timer(TimeSpan.FromSeconds(3).TotalMilliseconds);
            _checkTimer.Elapsed += CheckEvent;

            _status = DriverStatus.EmptyDriverStatus;
            _appToServerClient = appToServerFactory.CreateClient();
            _notificationManager = notificationManager;

            _realTimeCachePublisher = realTimeCachePublisher;
            _realTimeCache = realTimeCache;
            
            // The server call is synchronous, so the constructor blocks until it returns. It
            // resumes early only when a failed call reaches the await on the start attempt.
            CheckServerAsync();

            //Register requests from LicensingUI Component
            mediator.RegisterHandler<LicenseStatusRequest>(OnLicenseUpdateStatusRequest);
            mediator.RegisterHandler<UpdateLicensesListModelRequest>(OnUpdateLicensesModelRequest);
            mediator.RegisterHandler<UpdateRequest>(OnUpdateRequest);
            mediator.RegisterHandler<LicenseUpdateFinishedRequest>(OnLicenseUpdateFinishedRequest);
        }

        private async void CheckServerAsync()
        {
            var isAlive = false;
            // Stay 0 and empty when the server answers, so a healthy status carries no code or
            // description.
            var statusCode=0;
            var localizedDescription=string.Empty;
            var areLicensesInitialized = false;

            // Stopping first and restarting in finally means the next tick comes three seconds
            // after this check ends, not on a fixed schedule.
            if (_checkTimer.Enabled)
                _checkTimer.Stop();
            
            try
            {
                var result = _appToServerClient.ServerRunningState(new ServerRunningStateRequest());
                isAlive = result.Success;
                areLicensesInitialized = result.AreLicensesInitialized;

                //The server client is up - reset the counter
                Interlocked.Exchange(ref _numberOfTimesTriedToStartService, 0);
            }
            catch
            {
                isAlive = false;
                statusCode= 1001; //ServiceUnavailable
                localizedDescription="VELNONOR Licensing Service is currently unavailable.";

                // This is awaited before finally runs, so the timer restart and the status report
                // wait until the start attempt has finished.
                await TryToStartLicenseServerServiceAsync();
            }
            finally
            {
                _checkTimer.Start();
                // Runs on success and failure alike. InvokeOnDriverStateChanged ignores a status
                // equal to the current one, so repeated identical checks raise no events.
                InvokeOnDriverStateChanged(new DriverStatus(isAlive, statusCode, localizedDescription, areLicensesInitialized));
            }
        }

        private async Task TryToStartLicenseServerServiceAsync()
        {
            //Check the limit of attempts
            if (Interlocked.Read(ref _numberOfTimesTriedToStartService) >= _maxNumberOfTimesToTryToStartService) return;

            //Try to start the service
            SetTryingToStartService(true);
            // Runs the blocking trace-and-start on the thread pool. The awaiting check therefore
            // yields instead of blocking the caller.
            await Task.Factory.StartNew(StartLicenseServerService);
            // Counted after the attempt, so the trace in StartLicenseServerService shows 0
            // for the first attempt and 4 for the fifth. The read and the write are separate
            // steps, so this is not one atomic increment.
            Interlocked.Exchange(ref _numberOfTimesTriedToStartService, Interlocked.Read(ref _numberOfTimesTriedToStartService)+1);
            SetTryingToStartService(false);
        }

        private void SetTryingToStartService(bool isTrying)
        {
            _isTryingToStartService = isTrying;
            OnServiceStateChanged?.Invoke(this, ServiceStatus);
        }

        private void StartLicenseServerService()
        {
            TraceUtil.TraceIt($"TryToStartLicenseServerServiceAsync - Attempt [{Interlocked.Read(ref _numberOfTimesTriedToStartService)} / {_maxNumberOfTimesToTryToStartService}]");
            ServiceControllerHelper.TryToStartService("licensing.service", "Licensing Server Service");
        }

        private void CheckEvent(object sender, ElapsedEventArgs e)
        {
            CheckServerAsync();
        }

        /// <summary>
        /// A null or empty list makes no server call. Failures are traced and swallowed, so callers
        /// never see an exception from the update.
        /// </summary>
        public async Task UpdateAsync(IEnumerable<LicenseModel> models)
        {
            //Update license update status - execute in Core

            if (models == null || !models.Any()) return;
            try
            {
                await UpdateLicenseList(models);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        private async Task<UpdateLicencesReply> UpdateLicenseList(IEnumerable<LicenseModel> listToUpdate)
        {
            var request = new UpdateLicencesRequest();
            // Every model is converted to its API form and sent in one request.
            request.LicenseContainers.AddRange(listToUpdate.Select(l => l.ToApiObject()));
            return await _appToServerClient.UpdateLicencesAsync(request);
        }

        private async void OnUpdateRequest(UpdateRequest request)
        {
            TraceUtil.TraceIt($"LicensingMonitor - License Update [{request.LicenseId}]");
            // Only licenses already in the cache can be updated. An unknown id is silently
            // ignored.
            var license = _realTimeCache.Licenses.Items.FirstOrDefault(l => l.Id == request.LicenseId);
            if (license != null)
                await UpdateLicenseList(new List<LicenseModel>() { license });
        }

        private void OnUpdateLicensesModelRequest(UpdateLicensesListModelRequest request)
        {
            // Remove sends only the ids; otherwise the full models are added or replaced.
            TraceUtil.TraceIt($"LicensingMonitor - Update License Model [{request.Licenses.Count}] / [{request.Remove}]");
            //We're running in a differnt app domain - just update the cache
            if (request.Remove)
                _realTimeCachePublisher.Remove(request.Licenses.Select(l => l.Id).ToList());
            else
                _realTimeCachePublisher.AddOrUpdate(request.Licenses.ToList());
        }
        
        private void OnLicenseUpdateStatusRequest(LicenseStatusRequest request)
        {
            TraceUtil.TraceIt($"LicensingMonitor - Licenses Update Status [{request.LicenseId}] / [{request.Status}]");
            var license = _realTimeCache.Licenses.Items.FirstOrDefault(l => l.Id == request.LicenseId);
            // The cached object is changed in place and then republished. This happens only when
            // the status differs, so repeating the same status publishes nothing.
            if (license != null && license.UpdateStatus != request.Status)
            {
                license.UpdateStatus = request.Status;
                //We're running in a differnt app domain - just update the cache
                _realTimeCachePublisher.AddOrUpdate(new List<LicenseModel>() { license });
            }
        }

        private void OnLicenseUpdateFinishedRequest(LicenseUpdateFinishedRequest request)
        {
            TraceUtil.TraceIt($"LicensingMonitor - License Update Finished [{request.LicenseId}] / [{request.UpdateResult}]");
            //Config error messages are done in UI base module

            switch (request.UpdateResult)
            {
                // NoUpdates raises no notification here; every other known result raises one stamped
                // with local time.
                case LicenseUpdateResultStatus.NoUpdates:
                    break; //Default scenario - Already handled in UI base module (Config descript warning)
                case LicenseUpdateResultStatus.UpdateApplied:
                    _notificationManager.CreateLicense(NotificationType.LicenseUpdated, request.LicenseId, DateTime.Now, null);
                    break;
                case LicenseUpdateResultStatus.RemoteNotUpdatable:
                    _notificationManager.CreateLicenseRemoteNotUpdatableError(request.LicenseId, DateTime.Now, null);
                    break;
                case LicenseUpdateResultStatus.NotSupported:
                    _notificationManager.CreateLicenseNotSupportedError(request.LicenseId, DateTime.Now, null);
                    break;
                case LicenseUpdateResultStatus.Error:
                    _notificationManager.CreateLicenseUpdateError(request.LicenseId, DateTime.Now, null);
                    break;
            }
        }

        public void InvokeOnContainerAdded(LicensingChangeArgs licensingChangeArgs)
        {
            TraceUtil.TraceIt($"LicensingMonitor - Licenses Added (Nr.) [{licensingChangeArgs.Containers.Count()}]");
            // Subscribers are raised before the cache is updated. Handlers that read the cache
            // during the event still see the previous contents.
            OnContainerAdded?.Invoke(this, licensingChangeArgs);

            _realTimeCachePublisher.AddOrUpdate(licensingChangeArgs.Containers.ToList());
        }

        public void InvokeOnContainerRemoved(LicensingChangeArgs licensingChangeArgs)
        {
            TraceUtil.TraceIt($"LicensingMonitor - Licenses Removed (Nr.) [{licensingChangeArgs.Containers.Count()}]");
            OnContainerRemoved?.Invoke(this, licensingChangeArgs);

            _realTimeCachePublisher.Remove(licensingChangeArgs.Containers.Select(l => l.Id).ToList());
        }

        public void InvokeOnContainerChanged(LicensingUpdateChangeArgs licensingUpdateChangeArgs)
        {
            TraceUtil.TraceIt($"LicensingMonitor - Licenses Updated (Nr.) [{licensingUpdateChangeArgs.Containers.Count()}]");
            OnContainerChanged?.Invoke(this, licensingUpdateChangeArgs);

            // Only each change's Current state is published; it replaces the cached entry.
            _realTimeCachePublisher.AddOrUpdate(licensingUpdateChangeArgs.Containers.Select(c => c.Current).ToList());
        }

        public void InvokeOnDriverStateChanged(DriverStatus state)
        {
            TraceUtil.TraceIt($"LicensingMonitor - Driver Status Changed (IsAlive) [{state.Alive}] / ORIG [{_status.Alive}]");
            TraceUtil.TraceIt($"LicensingMonitor - Driver Status Changed (StatusCode) [{state.StatusCode}] / ORIG [{_status.StatusCode}]");
            TraceUtil.TraceIt($"LicensingMonitor - Driver Status Changed (LocalizedDescription) [{state.LocalizedDescription}] / ORIG [{_status.LocalizedDescription}]");
            TraceUtil.TraceIt($"LicensingMonitor - Driver Status Changed (AreLicensesInitialized) [{state.AreLicensesInitialized}] / ORIG [{_status.AreLicensesInitialized}]");
            // When Equals reports the same status, no cache work or events follow.
            if (_status.Equals(state))
                return;
            // A change in availability or license initialization makes the cached list unreliable.
            // The list is cleared and marked unloaded. For example, when Alive goes from true to
            // false, the cache is reset and stays empty until the server is back.
            if (_status.Alive != state.Alive || _status.AreLicensesInitialized != state.AreLicensesInitialized)
            {
                _realTimeCachePublisher.Reset();
                Interlocked.Exchange(ref _isCacheInitialized, 0);
            }
            // A reload starts only when no load is running, nothing is loaded, and the new status
            // says the server is alive with its licenses initialized. It is started without
            // waiting, so the status events below fire before the list arrives.
            if (Interlocked.Read(ref _isLoadingCache) == 0 && Interlocked.Read(ref _isCacheInitialized) == 0 && state.Alive && state.AreLicensesInitialized)
                Task.Factory.StartNew(async () => await LoadLicensesAsync(_appToServerClient));
            // Stored after the checks above, so they compare against the previous status.
            _status = state;
            OnDriverStateChanged?.Invoke(this, _status);
            OnServiceStateChanged?.Invoke(this, ServiceStatus);
        }

        private async Task LoadLicensesAsync(LicensingAppToServerAPI.LicensingAppToServerAPIClient apiClient)
        {
            // The loading flag is cleared in finally, even when the request throws. In that case
            // _isCacheInitialized stays 0, so a later status change can start another load.
            Interlocked.Exchange(ref _isLoadingCache, 1);
            try
            {
                // The whole list is fetched and converted, then handed to Initialize in one call.
                var newCache = (await apiClient.GetLicensesListAsync(new GetLicensesListRequest())).Licenses
                    .Select(x => x.ToDto()).ToList();

                _realTimeCachePublisher.Initialize(newCache);
                Interlocked.Exchange(ref _isCacheInitialized, 1);
            }
            finally
            {
                Interlocked.Exchange(ref _isLoadingCache, 0);
            }
        }
    }
}
