/*
 * Starts a Windows service by name when it is stopped or stopping, and traces each outcome through
 * TraceUtil. Any failure is written to the console and the trace and then swallowed, so callers
 * never see an exception.
 */
using VELNONOR.Utils.Diagnostics;
using System;
using System.ServiceProcess;

namespace Velnonor.Licensing.Core.Helpers
{
    public static class ServiceControllerHelper
    {
        public static void TryToStartService(string serviceName, string serviceDescription)
        {
            try
            {
                TraceUtil.TraceIt($"Checking if {serviceDescription} is running");
                using (var sc = new ServiceController(serviceName))
                {
                    // Only Stopped and StopPending lead to Start; every other state is left alone
                    // and traced as running.
                    if (sc.Status.Equals(ServiceControllerStatus.Stopped) ||
                        sc.Status.Equals(ServiceControllerStatus.StopPending))
                    {
                        TraceUtil.TraceIt($"{serviceDescription} is stopped - Trying to start");
                        sc.Start();
                    }
                    else
                    {
                        TraceUtil.TraceIt($"{serviceDescription} is running");
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                TraceUtil.TraceIt($"{serviceDescription} check error [{e.Message}]");
            }
        }
    }
}
