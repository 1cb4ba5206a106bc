/*
 * Tracks connected clients by client ID and client type, keeping each pair's last heartbeat time
 * in UTC, and publishes the connected-client count through a BehaviorSubject. Subscribing or
 * registering a heartbeat adds or refreshes an entry. A timer runs while the count is above zero
 * and finds entries whose last heartbeat lies at least the validity window from now. For each one,
 * it runs every IHeartBeatOutdatedAction registered for that client type and then unsubscribes it.
 * The public methods access the dictionary under one lock, and the published count is recomputed
 * after each subscribe or unsubscribe.
 */
using System.Collections.Concurrent;
using System.Reactive.Subjects;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Server.Services;

namespace Velnonor.Licensing.Server.Managers.HeartBeat;

internal class HeartBeatManager : IHeartBeatManager, IDisposable
{
    private readonly BehaviorSubject<NumberOfConnectedClients> _numberOfConnectedClientsSubject;
    private readonly ISystemTime _systemTime;
    private readonly IEnumerable<IHeartBeatOutdatedAction> _heartBeatOutdatedActions;
    private readonly object _heartBeatControlLock = new object();
    /// <summary>
    /// The key is the (client ID, client type) pair, so one ID can be tracked separately as several
    /// types. The value is the last heartbeat time in UTC.
    /// </summary>
    private readonly ConcurrentDictionary<(Guid ClientId, HeartBeat ClientType), DateTime> _heartBeatControl;
    private const int HeartBeatIntervalSeconds = 60;
    /// <summary>
    /// With the defaults (60 s checks, 90 s window), a silent client is dropped roughly 90 to 150 s
    /// after its last heartbeat, at the first check where the gap has reached 90 s.
    /// </summary>
    private const int HeartBeatValidateSeconds = 90;
    private readonly TimeSpan _heartBeatValidInterval;
    private System.Timers.Timer? _heartBeatTimerCheck;

    private NumberOfConnectedClients _currentConnectedClients;

    public HeartBeatManager(ISystemTime systemTime, IEnumerable<IHeartBeatOutdatedAction> heartBeatOutdatedActions)
        : this(systemTime, heartBeatOutdatedActions, HeartBeatIntervalSeconds, HeartBeatValidateSeconds)
    {
    }

    /// <summary>
    /// Lets the intervals be set directly. The timer is created stopped and is started only by
    /// StartTimerIfRequired.
    /// </summary>
    internal HeartBeatManager(ISystemTime systemTime, IEnumerable<IHeartBeatOutdatedAction> heartBeatOutdatedActions, int heartBeatIntervalSeconds, int heartBeatValidateSeconds)
    {
        _systemTime = systemTime;
        _heartBeatOutdatedActions = heartBeatOutdatedActions;
        _heartBeatValidInterval = TimeSpan.FromSeconds(heartBeatValidateSeconds);
        _currentConnectedClients = new NumberOfConnectedClients { Current = 0, Previous = 0 };
        _numberOfConnectedClientsSubject = new BehaviorSubject<NumberOfConnectedClients>(CurrentConnectedClients);
        _heartBeatControl = new ConcurrentDictionary<(Guid ClientId, HeartBeat ClientType), DateTime>();
         
        _heartBeatTimerCheck = new System.Timers.Timer(TimeSpan.FromSeconds(heartBeatIntervalSeconds).TotalMilliseconds)
        {
            SynchronizingObject = null
        };
        _heartBeatTimerCheck.Elapsed += OnHeartBeatTimerCheckElapsed;
    }

    /// <summary>
    /// The count is read under the lock, so it reflects the last completed add or remove.
    /// </summary>
    private int CurrentNumberOfConnectedClients { get { lock (_heartBeatControlLock) { return _heartBeatControl.Count; } } }

    public NumberOfConnectedClients CurrentConnectedClients => _currentConnectedClients;

    public IObservable<NumberOfConnectedClients> ConnectedClients => _numberOfConnectedClientsSubject;

    public void SubscribeClient(Guid clientId, HeartBeat clientType)
    {
        lock (_heartBeatControlLock)
        {
            // A repeat subscribe for a known pair keeps its stored time; only RegisterHeartBeat
            // refreshes it.
            if (!_heartBeatControl.ContainsKey((clientId, clientType)))
            {
                var currentTime = _systemTime.GetCurrentTimeInUtc();

                _heartBeatControl.AddOrUpdate((clientId, clientType), currentTime, (_, _) => currentTime);
                Log.For(this).Debug("Client [{clientId}] added [{currentTime}]", clientId, currentTime);
            }
        }

        // Runs after the lock is released. The first subscription raises the count above zero and
        // so starts the timer.
        UpdateNumberOfConnectedClients();
        StartTimerIfRequired();
    }

    public void UnSubscribeClient(Guid clientId, HeartBeat clientType)
    {
        lock (_heartBeatControlLock)
        {
            if (_heartBeatControl.ContainsKey((clientId, clientType)))
            {
                _heartBeatControl.TryRemove((clientId, clientType), out _);
                Log.For(this).Debug("Client [{clientId}] removed", clientId);
            }
        }

        UpdateNumberOfConnectedClients();
        // Once the last client is removed, the count drops to zero and the timer stops.
        StopTimerIfRequired();
    }

    public void RegisterHeartBeat(Guid clientId, HeartBeat clientType)
    {
        lock (_heartBeatControlLock)
        {
            if (_heartBeatControl.ContainsKey((clientId, clientType)))
            {
                var previousTime = _heartBeatControl[(clientId, clientType)];
                var currentTime = _systemTime.GetCurrentTimeInUtc();
                _heartBeatControl[(clientId, clientType)] = currentTime;
                Log.For(this).Verbose("Client [{clientId}] updated [{previousTime}] => [{currentTime}]", clientId, previousTime, currentTime);
            }
            else
            {
                // An unknown pair is subscribed instead. Monitor locks are re-entrant, so the
                // nested lock in SubscribeClient does not block this thread.
                SubscribeClient(clientId, clientType);
                Log.For(this).Debug("Client [{clientId}] updated", clientId);
            }
        }
    }

    public int NumberOfConnectedClientsForType(HeartBeat clientType)
    {
        lock (_heartBeatControlLock)
        {
            return _heartBeatControl.Keys.Count(key => clientType == key.ClientType);
        }
    }

    private void OnHeartBeatTimerCheckElapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        // Before processing, the timer stops only if no clients remain. Removals during processing
        // can stop it through UnSubscribeClient, and it restarts afterwards if clients are still
        // tracked.
        StopTimerIfRequired();
        ProcessOutdatedClientHeartBeats();
        StartTimerIfRequired();
    }

    private void StartTimerIfRequired()
    {
        if ((CurrentConnectedClients.Current > 0) && (!_heartBeatTimerCheck.Enabled))
        {
            _heartBeatTimerCheck.Start();
        }
    }

    private void StopTimerIfRequired()
    {
        if ((CurrentConnectedClients.Current == 0) && (_heartBeatTimerCheck.Enabled))
        {
            _heartBeatTimerCheck.Stop();
        }
    }

    private void ProcessOutdatedClientHeartBeats()
    {
        var outdatedClients = GetOutdatedClientIds();
        ProcessOutdatedClientHeartBeats(outdatedClients);
    }

    private void ProcessOutdatedClientHeartBeats(IEnumerable<(Guid ClientId, HeartBeat ClientType)> outdatedClients)
    {
        foreach (var outdatedClient in outdatedClients)
        {
            var (clientId, clientType) = outdatedClient;
            
            Log.For(this).Debug("Client [{clientId}] timeout", clientId);
            ProcessOutdatedClient(clientId, clientType);
            // Actions run before removal, so each action still sees the client tracked.
            UnSubscribeClient(clientId, clientType);
        }
    }

    private IEnumerable<(Guid ClientId, HeartBeat ClientType)> GetOutdatedClientIds()
    {
        var currentTime = _systemTime.GetCurrentTimeInUtc();
        lock (_heartBeatControlLock)
        {
            var outdatedEntries = _heartBeatControl.Where(kvp => !IsTimeWithinRange(kvp.Value, currentTime));
            // The outdated keys are copied into a list inside the lock, so unsubscribing them
            // afterwards does not enumerate the live dictionary.
            return outdatedEntries.Select(kvp => kvp.Key).ToList();
        }
    }

    /// <summary>
    /// Compares the absolute gap between the two times with the validity window, which is
    /// exclusive. With 90 s, a beat at 0 s checked at 89 s is kept, but at 90 s it is outdated; a
    /// future-stamped time is measured the same way.
    /// </summary>
    private bool IsTimeWithinRange(DateTime sourceDateTime, DateTime currentDateTime)
    {
        // Calculate difference between two dates
        DateTime later;
        DateTime earlier;

        if (sourceDateTime.CompareTo(currentDateTime) < 0)
        {
            earlier = sourceDateTime;
            later = currentDateTime;
        }
        else
        {
            earlier = currentDateTime;
            later = sourceDateTime;
        }

        var interval = later.Subtract(earlier);
        return _heartBeatValidInterval.CompareTo(interval) > 0;
    }

    private void ProcessOutdatedClient(Guid clientId, HeartBeat clientType)
    {
        // Every action whose SupportedHeartBeatClient matches runs in enumeration order. With none
        // matching, the client is only unsubscribed.
        var heartBeatOutdatedActions = _heartBeatOutdatedActions?.Where(heartBeatOutdatedAction => heartBeatOutdatedAction.SupportedHeartBeatClient == clientType);
        if (heartBeatOutdatedActions != null && heartBeatOutdatedActions.Any())
        {
            foreach (var heartBeatOutdatedAction in heartBeatOutdatedActions)
            {
                heartBeatOutdatedAction.ProcessOutdatedClient(clientId);
            }
        }
    }

    private void UpdateNumberOfConnectedClients()
    {
        Log.For(this).Verbose("Clients [{previous}] => [{current}]", _currentConnectedClients.Current, CurrentNumberOfConnectedClients);
        // Observers are notified only when the count changes. For example, going from 2 clients to
        // 1 sets Previous to 2 and Current to 1 before OnNext.
        if (_currentConnectedClients.Current != CurrentNumberOfConnectedClients)
        {
            Log.For(this).Debug("Clients [{previous}] => [{current}]", _currentConnectedClients.Current, CurrentNumberOfConnectedClients);
            _currentConnectedClients.Previous = _currentConnectedClients.Current;
            _currentConnectedClients.Current = CurrentNumberOfConnectedClients;
            _numberOfConnectedClientsSubject.OnNext(_currentConnectedClients);
        }
    }

    public void Dispose()
    {
        StopTimerIfRequired();

        // Clients still tracked at disposal are treated as timed out, so their actions run before
        // the subject is disposed.
        if (CurrentNumberOfConnectedClients > 0)
        {
            ProcessOutdatedClientHeartBeats(_heartBeatControl.Keys);
        }

        _heartBeatTimerCheck.Dispose();
        _heartBeatTimerCheck = null;

        _numberOfConnectedClientsSubject?.Dispose();
    }
}
