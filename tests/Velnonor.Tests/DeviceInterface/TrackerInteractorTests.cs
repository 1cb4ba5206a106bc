/*
 * Lets the interactor run against the tracker and captures its output. The test class registers
 * itself as a trace listener for the whole time each test runs. Only complete lines are kept,
 * under a lock, because the background measurement writes lines from another thread while the test
 * thread reads them. Each test connects and then calls RemoveListeners. The power-off test instead
 * changes the static Device.PoweredOn, which it must put back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using smx.tracker;
using VelnonorTrackerDLL;
using Xunit;

namespace Velnonor.Tests.DeviceInterface
{
    // Drives 022's interactor on the tracker stand-in (stubs/NetJI) and reads what its listeners
    // write to Debug.
    public class TrackerInteractorTests : TraceListener
    {
        private readonly List<string> _lines = new List<string>();
        private readonly VelnonorTrackerInteractor _interactor = new VelnonorTrackerInteractor();

        /// <summary>
        /// Trace.Listeners is shared by the whole process, so the class must remove itself again in
        /// Dispose. Otherwise every later test instance would also receive the lines.
        /// </summary>
        public TrackerInteractorTests() => Trace.Listeners.Add(this);

        protected override void Dispose(bool disposing) => Trace.Listeners.Remove(this);

        /// <summary>
        /// Partial writes are dropped. Lines(start) therefore only matches text that was passed to
        /// WriteLine.
        /// </summary>
        public override void Write(string message) { }

        public override void WriteLine(string message) { lock (_lines) _lines.Add(message); }

        private string[] Lines(string start) { lock (_lines) return _lines.Where(l => l.StartsWith(start)).ToArray(); }

        /// <summary>
        /// Polls for up to 5000 ms and returns false on timeout. The callers assert on the result,
        /// so a missing line fails the test instead of hanging it.
        /// </summary>
        private bool WaitFor(string start) => SpinWait.SpinUntil(() => Lines(start).Length > 0, 5000);

        [Fact]
        public void ConnectAndBackgroundMeasurementReachTheListeners()
        {
            _interactor.InstantiateTrackerAndConnect();
            Assert.True(WaitFor("Bkgnd Pos: r= 3.0"));
            Assert.NotEmpty(Lines("Bkgnd Time Stamp: "));
            _interactor.RemoveListeners();
        }

        [Fact]
        public void GetAvailableApplicationsListsTheTrackersApplications()
        {
            _interactor.InstantiateTrackerAndConnect();
            _interactor.GetAvailableApplications();
            _interactor.RemoveListeners();
            lock (_lines)
                Assert.Equal(new[] { "Available Apps:", "Health Checks", "Compensation", "Level" },
                    _lines.SkipWhile(l => l != "Available Apps:").Where(l => !l.StartsWith("Bkgnd")).Take(4));
        }

        [Fact]
        public void RemovedListenerGetsNoMoreEvents()
        {
            _interactor.InstantiateTrackerAndConnect();
            Assert.True(WaitFor("Bkgnd Pos"));
            _interactor.RemoveListeners();
            // The first pause lets events that were already in flight arrive. The second pause
            // shows that no new ones come after the listeners are removed.
            Thread.Sleep(300);
            int seen = Lines("Bkgnd").Length;
            Thread.Sleep(500);
            Assert.Equal(seen, Lines("Bkgnd").Length);
        }

        [Fact]
        public void TrackerExceptionIsShownAndNothingIsMeasured()
        {
            Device.PoweredOn = false;
            try
            {
                _interactor.InstantiateTrackerAndConnect();
                _interactor.GetAvailableApplications();
            }
            finally
            {
                // This is restored in finally because later tests run against the same static
                // device and expect it to be on.
                Device.PoweredOn = true;
            }
            Assert.Single(Lines("Unable to connect to the tracker at 203.0.113.100"));
            Assert.Single(Lines("Not connected to a tracker"));
            Thread.Sleep(300);
            Assert.Empty(Lines("Bkgnd"));
        }
    }
}
