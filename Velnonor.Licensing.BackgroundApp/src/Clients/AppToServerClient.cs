/*
 * Polls the licensing server's running state over gRPC every 30 seconds. The process kills itself
 * after five RPC failures with no successful check between them. The timer is started in the
 * constructor, so polling begins as soon as the object exists.
 */
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Interfaces;
using Grpc.Core;
using System;
using System.Diagnostics;
using System.Timers;

namespace Velnonor.Licensing.BackgroundApp.Clients
{
    internal class AppToServerClient
    {
        private readonly LicensingAppToServerAPI.LicensingAppToServerAPIClient _client;

        private Timer _bgTimer;
        private int _bgFailureCount;

        public AppToServerClient(IAppToServerFactory appToServerFactory)
        {
            _client = appToServerFactory.CreateClient();

            // The Elapsed handler runs on a thread-pool thread, since no SynchronizingObject is
            // set.
            _bgTimer = new Timer(TimeSpan.FromSeconds(30).TotalMilliseconds);
            _bgTimer.Elapsed += BGTimer_Tick;
            _bgTimer.Start();
        }

        public bool ServerRunningState(ServerRunningStateRequest request)
        {
            return _client.ServerRunningState(request).Success;
        }

        private void BGTimer_Tick(Object source, ElapsedEventArgs e)
        {
            try
            {
                ServerRunningStateRequest request = new ServerRunningStateRequest();
                if (ServerRunningState(request))
                {
                    // Only a reply with Success true resets the counter. A false reply neither
                    // resets it nor counts as a failure.
                    _bgFailureCount = 0;
                }
            }
            catch (RpcException)
            {
                Console.WriteLine("Server not running.");
                _bgFailureCount++;

                // Example: five failing ticks in a row, 30 s apart, end the process at the fifth,
                // about two minutes after the first failure.
                if (_bgFailureCount >= 5)
                {
                    var currentProcess = Process.GetCurrentProcess();
                    if (currentProcess != null)
                    {
                        currentProcess.Kill();
                    }
                }
            }
        }
    }
}
