// Stand-in for the tracker SDK's Java side (not served) and for the tracker itself (a device):
// smx.tracker.Tracker holds a session with the one simulated tracker (Device). Commands run at once
// in blocking mode and throw TrackerException; otherwise they return at once and report through the
// command-complete listeners. Events wait in a queue until startAsync starts their delivery.
// Background measurement observes a reflector that is carried slowly around the tracker.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using java.util;
using smx.tracker.@event;

namespace smx.tracker
{
    /// <summary>
    /// The simulated tracker. The stand-in has no network, so any address reaches it while it is
    /// switched on; its state outlives the sessions that connect to it.
    /// </summary>
    public static class Device
    {
        public static bool PoweredOn = true;
        internal const string SerialNumber = "SIM-0001";
        internal static readonly string[] Applications = { "Health Checks", "Compensation", "Level" };
        internal static readonly Stopwatch Clock = Stopwatch.StartNew();
        internal static bool Initialized, MotorsOn;
        internal static string Address = "127.0.0.1";
    }

    public class Tracker
    {
        private readonly string name;
        private bool blocking, connected_;
        private int measureEventRate = 1, bkndMeasureEventRate = 1;
        private readonly List<NativeListener> listeners = new List<NativeListener>();
        private readonly BlockingCollection<(Type, EventObject)> events = new BlockingCollection<(Type, EventObject)>();
        private Thread async;
        private readonly Queue<MeasurePointData> bkndData = new Queue<MeasurePointData>();
        private int bkndUnreported;
        private Timer bkndTimer;
        private readonly Random noise = new Random();

        public Tracker(string name)
        {
            this.name = name;
        }

        public void setBlocking(bool blocking) { this.blocking = blocking; }
        public bool getBlocking() => blocking;

        public void connect(string address, string user, string password) => Command(() =>
        {
            if (!Device.PoweredOn)
                throw new TrackerException("Unable to connect to the tracker at " + address + ": no answer");
            Device.Address = address;
            connected_ = true;
            Raise<NativeConnectListener>(new ConnectEvent(this, true));
        });

        public bool connected() => connected_;

        public bool initialized() => Connected(() => Device.Initialized);

        public void initializeSmart(bool param0) => Command(() => Connected(() => Device.Initialized = Device.MotorsOn = true));

        public bool motorsOn() => Connected(() => Device.MotorsOn);

        public void changeMotorState(bool on) => Command(() => Connected(() => Device.MotorsOn = on));

        public void setMeasureEventRate(int rate) { measureEventRate = rate; }
        public int getMeasureEventRate() => measureEventRate;
        public void setBkndMeasureEventRate(int rate) { bkndMeasureEventRate = rate; }
        public int getBkndMeasureEventRate() => bkndMeasureEventRate;

        public void startBkndMeasurePoint(MeasureCfg cfg) => Command(() => Connected(() =>
        {
            if (!Device.Initialized || !Device.MotorsOn)
                throw new TrackerException("The tracker must be initialized with its motors on to measure");
            if (!(cfg.continueTrigger is IntervalTrigger interval))
                throw new TrackerException("Only an interval trigger continues a measurement here");
            var period = TimeSpan.FromSeconds(interval.getObservationRate());
            bkndTimer?.Dispose();
            bkndTimer = new Timer(_ => ObserveBknd(cfg.samplesPerObservation), null, period, period);
            return true;
        }));

        public void stopBkndMeasurePoint() { bkndTimer?.Dispose(); bkndTimer = null; }

        public bool bkndMeasureInProgress() => bkndTimer != null;

        /// <summary>Hands over up to count buffered background points, oldest first.</summary>
        public MeasurePointData[] readBkndMeasurePointData(int count)
        {
            lock (bkndData)
                return Enumerable.Range(0, Math.Min(count, bkndData.Count)).Select(_ => bkndData.Dequeue()).ToArray();
        }

        public string[] availableApplications() => Connected(() => (string[])Device.Applications.Clone());

        public static AvailableTracker[] availableTrackers() =>
            Device.PoweredOn ? new[] { new AvailableTracker(Device.SerialNumber, Device.Address) } : new AvailableTracker[0];

        public void addBusyListener(NativeListener l) => Add(l);
        public void addCommandCompleteListener(NativeListener l) => Add(l);
        public void addApplicationListener(NativeListener l) => Add(l);
        public void addMeasureDataListener(NativeListener l) => Add(l);
        public void addBkndMeasureDataListener(NativeListener l) => Add(l);
        public void removeConnectListener(NativeListener l) => Remove(l);
        public void removeCommandCompleteListener(NativeListener l) => Remove(l);
        public void removeBkndMeasureDataListener(NativeListener l) => Remove(l);
        public void removeBusyListener(NativeListener l) => Remove(l);
        public void removeApplicationListener(NativeListener l) => Remove(l);
        public void removeMeasureDataListener(NativeListener l) => Remove(l);

        /// <summary>Starts the thread that delivers events to the listeners.</summary>
        public void startAsync()
        {
            lock (events)
            {
                if (async != null)
                    return;
                async = new Thread(Deliver) { IsBackground = true, Name = "tracker events " + name };
                async.Start();
            }
        }

        private void ObserveBknd(int samples)
        {
            double t = Device.Clock.Elapsed.TotalSeconds, r = 0, az = 0, zen = 0;
            for (int i = 0; i < samples; i++)
            {
                r += 3.0 + 0.02 * Math.Cos(t / 5) + Noise();
                az += 0.3 * Math.Sin(t / 5) + Noise();
                zen += Math.PI / 2 - 0.1 + Noise();
            }
            int report = 0;
            lock (bkndData)
            {
                bkndData.Enqueue(new MeasurePointData(MeasurePointData.DATA_ACCURATE, t, r / samples, az / samples, zen / samples));
                if (++bkndUnreported >= bkndMeasureEventRate)
                {
                    report = bkndUnreported;
                    bkndUnreported = 0;
                }
            }
            if (report > 0)
                Raise<NativeBkndMeasureDataListener>(new BkndMeasureDataEvent(this, report));
        }

        private double Noise()
        {
            lock (noise)
                return (noise.NextDouble() - 0.5) * 1e-5;
        }

        private void Command(Action command)
        {
            if (blocking)
            {
                command();
                return;
            }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                TrackerException failure = null;
                try { command(); }
                catch (TrackerException e) { failure = e; }
                Raise<NativeCommandCompleteListener>(new CommandCompleteEvent(this, failure));
            });
        }

        private T Connected<T>(Func<T> query)
        {
            if (!connected_)
                throw new TrackerException("Not connected to a tracker");
            return query();
        }

        private void Add(NativeListener l) { lock (listeners) listeners.Add(l); }
        private void Remove(NativeListener l) { lock (listeners) listeners.Remove(l); }

        private void Raise<TListener>(EventObject e) where TListener : NativeListener
        {
            events.Add((typeof(TListener), e));
        }

        private void Deliver()
        {
            foreach (var (kind, e) in events.GetConsumingEnumerable())
            {
                NativeListener[] targets;
                lock (listeners)
                    targets = listeners.Where(kind.IsInstanceOfType).ToArray();
                foreach (var l in targets)
                {
                    try { l.eventOccurred(e); }
                    catch (Exception x) { Console.Error.WriteLine("Exception in tracker event listener: " + x); }
                }
            }
        }
    }
}
