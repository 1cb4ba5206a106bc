// Example: drives the tracker interactor (022) on the tracker stand-in (stubs/NetJI) and shows on
// the console what its listeners write to Debug.
using System;
using System.Diagnostics;
using System.Threading;
using VelnonorTrackerDLL;

namespace TrackerExample
{
    public static class Program
    {
        public static void Main()
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            var interactor = new VelnonorTrackerInteractor();
            interactor.InstantiateTrackerAndConnect();
            interactor.GetAvailableApplications();
            Thread.Sleep(TimeSpan.FromSeconds(1));
            interactor.RemoveListeners();
        }
    }
}
