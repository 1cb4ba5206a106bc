/*
 * Tracks which clients are still sending heartbeats and logs out those that go quiet. Each
 * subscribed client id maps to the UTC time of its last heartbeat. SubscribeClient and
 * RegisterHeartBeat write that time, and the first client starts a periodic timer. On each tick
 * the timer handler collects ids whose last time is at least the valid interval away from now,
 * calls LogoutAll on that client's licensing facade, and unsubscribes it. All reads and writes of
 * the map go through one lock object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Velnonor.Licensing.Server.Helpers;
using Velnonor.Licensing.Server.Services;
using VELNONOR.Utils.Diagnostics;
using Timer = System.Timers.Timer;

namespace Velnonor.Licensing.Server.Managers
{
    internal class HeartBeatManager : IHeartBeatManager, IDisposable
    {
        private readonly ILicensingFacadeManager _facadeManager;
        private readonly ISystemTime _systemTime;
        /// <summary>
        /// Client id to the UTC time of its last heartbeat, or of its subscription if none has
        /// arrived yet. It is guarded by _heartBeatControlLock even though the instance is
        /// concurrent, so check-then-act steps such as ContainsKey followed by Add stay atomic.
        /// </summary>
        private readonly IDictionary<string, DateTime> _heartBeatControl;
        /// <summary>
        /// With the defaults the map is checked every 60 seconds, and a client expires once its
        /// last heartbeat is 90 or more seconds from now, so a client can stay quiet for close to
        /// 150 seconds before it is logged out.
        /// </summary>
        private const int HeartBeatIntervalSeconds = 60;
        private const int HeartBeatValidateSeconds = 90;
        private readonly TimeSpan _heartBeatValidInterval;
        private Timer _heartBeatTimerCheck;
        private readonly object _heartBeatControlLock = new object();

        public HeartBeatManager(ILicensingFacadeManager facadeManager, ISystemTime systemTime)
            : this(facadeManager, systemTime, HeartBeatIntervalSeconds, HeartBeatValidateSeconds)
        { }

        /// <summary>
        /// Lets the tick and expiry periods be chosen in seconds; the timer is created stopped and
        /// only starts when a client subscribes.
        /// </summary>
        internal HeartBeatManager(ILicensingFacadeManager facadeManager, ISystemTime systemTime, int heartBeatIntervalSeconds, int heartBeatValidateSeconds)
        {
            _facadeManager = facadeManager;
            _systemTime = systemTime;
            _heartBeatValidInterval = TimeSpan.FromSeconds(heartBeatValidateSeconds);
            _heartBeatControl = new ConcurrentDictionary<string, DateTime>();

            // With no SynchronizingObject, Elapsed runs on a thread-pool thread, so the handler
            // can run at the same time as subscribe and heartbeat calls; the shared lock covers
            // that.
            _heartBeatTimerCheck = new Timer(TimeSpan.FromSeconds(heartBeatIntervalSeconds).TotalMilliseconds)
            {
                SynchronizingObject = null
            };
            _heartBeatTimerCheck.Elapsed += OnHeartBeatTimerCheckElapsed;
        }

        public int NumberOfHeartBeatClients
        {
            get
            {
                // Also reached from StartTimerIfRequired while the caller may already hold this
                // lock; C# locks are re-entrant on the same thread, so this does not block.
                lock (_heartBeatControlLock)
                {
                    return _heartBeatControl.Count;
                }
            }
        }

        public void SubscribeClient(string clientId)
        {
            lock (_heartBeatControlLock)
            {
                // A second subscribe for the same id keeps the original timestamp rather than
                // refreshing it.
                if (!_heartBeatControl.ContainsKey(clientId))
                {
                    TraceUtil.TraceIt($"Added HeartBeat Client with id [{clientId}]");
                    _heartBeatControl.Add(clientId, _systemTime.GetCurrentTimeInUtc());
                }
            }
            // Runs after the lock is released here, but when reached through RegisterHeartBeat it
            // runs while that caller still holds the lock.
            StartTimerIfRequired();
        }

        public void UnSubscribeClient(string clientId)
        {
            lock (_heartBeatControlLock)
            {
                if (_heartBeatControl.ContainsKey(clientId))
                {
                    _heartBeatControl.Remove(clientId);
                    TraceUtil.TraceIt($"Removed HeartBeat Client with id [{clientId}]");
                }
            }
            // Unknown ids still reach this check, which stops the timer only when the map is empty
            // and the timer is running.
            StopTimerIfRequired();
        }

        public void RegisterHeartBeat(string clientId)
        {
            lock (_heartBeatControlLock)
            {
                // An unknown id is subscribed instead, which records the current time just as an
                // update would and starts the timer if needed; the nested lock in SubscribeClient
                // is re-entered on this thread.
                if (_heartBeatControl.ContainsKey(clientId))
                {
                    var currenDateTime = _systemTime.GetCurrentTimeInUtc();
                    TraceUtil.TraceIt($"HeartBeat update for Client with id [{clientId}] from [{_heartBeatControl[clientId]}] to [{currenDateTime}]");
                    _heartBeatControl[clientId] = currenDateTime;
                }
                else
                {
                    SubscribeClient(clientId);
                }
            }
        }

        private void OnHeartBeatTimerCheckElapsed(object sender, ElapsedEventArgs e)
        {
            // In order to prevent overlaping
            _heartBeatTimerCheck.Stop();

            // Runs while the timer is stopped, so a slow logout cannot overlap the next tick;
            // Start afterwards begins a full new interval.
            LogoutOutdatedClientHeartBeats();

            _heartBeatTimerCheck.Start();
        }
        
        private void StartTimerIfRequired()
        {
            if (NumberOfHeartBeatClients > 0 && !_heartBeatTimerCheck.Enabled)
            {
                _heartBeatTimerCheck.Start();
            }
        }

        private void StopTimerIfRequired()
        {
            if (NumberOfHeartBeatClients == 0 && _heartBeatTimerCheck.Enabled)
            {
                _heartBeatTimerCheck.Stop();
            }
        }

        private void LogoutOutdatedClientHeartBeats()
        {
            // Works on a copied list, because UnSubscribeClient below removes entries from the map
            // during the loop.
            var outdatedClientIds = GetOutdatedClientIds();
            foreach (var clientId in outdatedClientIds)
            {
                TraceUtil.TraceIt($"HeartBeat expired for Client with id [{clientId}]. Trying to Logout All");
                // Logout comes before unsubscribe; if no facade is found for the id, nothing is
                // logged out but the id is still removed.
                LogoutAll(clientId);
                UnSubscribeClient(clientId);
            }
        }

        private IEnumerable<string> GetOutdatedClientIds()
        {
            var currentTime = _systemTime.GetCurrentTimeInUtc();
            lock (_heartBeatControlLock)
            {
                // ToList runs the lazy Where inside the lock, so the snapshot is taken while no
                // other thread can change the map.
                return _heartBeatControl.Where(kvp => !IsTimeWithingRange(kvp.Value, currentTime)).Select(kvp => kvp.Key).ToList();
            }
        }

        private bool IsTimeWithingRange(DateTime sourceDateTime, DateTime currentDateTime)
        {
            DateTime olderDate;
            DateTime newerDate;
            // Orders the two times so the later one is subtracted from the earlier one's
            // counterpart, giving a non-negative gap whichever side is newer.
            if (sourceDateTime.CompareTo(currentDateTime) < 0)
            {
                olderDate = currentDateTime;
                newerDate = sourceDateTime;

            }
            else
            {
                olderDate = sourceDateTime;
                newerDate = currentDateTime;
            }

            var diference = olderDate.Subtract(newerDate);
            // The gap must be strictly below the interval: with 90 seconds, a gap of 89 seconds is
            // in range, but a gap of exactly 90 seconds makes CompareTo return 0 and the client
            // counts as outdated.
            return _heartBeatValidInterval.CompareTo(diference) > 0;
        }

        private void LogoutAll(string clientId)
        {
            // The client id string is handed to ServiceHelper to find the facade; a null result is
            // skipped by the null-conditional call.
            var facade = ServiceHelper.GetLicensingFacadeForRequester(_facadeManager, clientId);
            facade?.LicenseManager.LogoutAll();
        }

        public void Dispose()
        {
            // After Dispose the timer field is null, so no other member may be called.
            if (_heartBeatTimerCheck.Enabled)
            {
                _heartBeatTimerCheck.Stop();
            }

            _heartBeatTimerCheck.Dispose();
            _heartBeatTimerCheck = null;
        }
    }
}
