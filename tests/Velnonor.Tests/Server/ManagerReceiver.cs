using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using Velnonor.Licensing.InTouchUtilities;
using Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Tests.Server
{
    /// <summary>
    /// The License Manager as the service sees it: a process under its name (a copy of sleep, which
    /// ILicensingManager.IsRunning finds) and its LicensingServerToAppAPI on 127.0.0.1:4551, which
    /// records the calls that arrive. ShowLicenseSelectionWindow is not served (007 answers it from its chooser).
    /// </summary>
    public sealed class ManagerReceiver : LicensingServerToAppAPI.LicensingServerToAppAPIBase, IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
        private readonly Process _process;
        private readonly Grpc.Core.Server _server;

        public ConcurrentQueue<IMessage> Calls { get; } = new ConcurrentQueue<IMessage>();

        public ManagerReceiver()
        {
            var executable = Path.Combine(_folder, LicensingManager.ProcessName);
            File.Copy("/bin/sleep", executable);
            File.SetUnixFileMode(executable, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            _process = Process.Start(executable, "600");

            _server = new Grpc.Core.Server {
                Services = { LicensingServerToAppAPI.BindService(this) },
                Ports = { new ServerPort("127.0.0.1", 4551, ServerCredentials.Insecure) }
            };
            _server.Start();
        }

        public bool WaitFor<T>(Func<T, bool> match) =>
            SpinWait.SpinUntil(() => Calls.OfType<T>().Any(match), TimeSpan.FromSeconds(10));

        private Task<TReply> Record<TReply>(IMessage request, TReply reply)
        {
            Calls.Enqueue(request);
            return Task.FromResult(reply);
        }

        public override Task<ShowManagerReply> ShowManager(ShowManagerRequest request, ServerCallContext context) =>
            Record(request, new ShowManagerReply { Success = true });

        public override Task<BGAppRunningStateReply> BGAppRunningState(BGAppRunningStateRequest request, ServerCallContext context) =>
            Record(request, new BGAppRunningStateReply { Success = true });

        public override Task<DriverStatusReply> DriverStatus(DriverStatusRequest request, ServerCallContext context) =>
            Record(request, new DriverStatusReply());

        public override Task<LicenseStatusChangedReply> LicenseStatusChanged(LicenseStatusChangedRequest request, ServerCallContext context) =>
            Record(request, new LicenseStatusChangedReply());

        public override Task<LicenseUpdateResultReply> LicenseUpdateResult(LicenseUpdateResultRequest request, ServerCallContext context) =>
            Record(request, new LicenseUpdateResultReply());

        public void Dispose()
        {
            _server.ShutdownAsync().Wait();
            _process.Kill();
            _process.WaitForExit();
            Directory.Delete(_folder, true);
        }
    }
}
