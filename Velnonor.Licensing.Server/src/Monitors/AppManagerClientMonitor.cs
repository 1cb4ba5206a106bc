/*
 * Asks the Licensing Manager app over gRPC whether it is running and keeps the last answer in
 * IsAppClientRunning, which other code can also set directly. Any failure of the call counts as
 * not running.
 */
using System;
using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Server.Services;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.Service.Library.ServerToApp;
using Grpc.Core;
using LicensingServerToAppAPIClient =
    Velnonor.Licensing.Service.Library.ServerToApp.LicensingServerToAppAPI.LicensingServerToAppAPIClient;

namespace Velnonor.Licensing.Server.Monitors;

internal class AppManagerClientMonitor(IServerToAppFactory serverToAppFactory, ISystemTime systemTime)
    : IAppManagerClientMonitor, IAppManagerClientPublisher
{
    /// <summary>
    /// Created once at construction and reused for every liveness call.
    /// </summary>
    private readonly LicensingServerToAppAPIClient _licensingServerToAppApi = serverToAppFactory.CreateClient();
    private readonly ISystemTime _systemTime = systemTime; // Suppport unit test

    public void SetAppClientIsRunningState(bool isRunning)
    {
        IsAppClientRunning = isRunning;
    }

    public bool IsAppClientRunning { get; private set; }

    /// <inheritdoc />
    public bool CheckIfManagerIsRunning(TimeSpan timeout)
    {
        bool isRunning;

        try
        {
            // The deadline is an absolute UTC time from the injected clock. With a 2 s timeout,
            // the call is abandoned 2 s from now and fails as an RpcException, which gives false.
            var deadline = _systemTime.GetCurrentTimeInUtc() + timeout;
            isRunning = _licensingServerToAppApi.BGAppRunningState(
                new BGAppRunningStateRequest(),
                deadline: deadline
            ).Success;
        }
        catch (RpcException ex)
        {
            // RPC failures, such as an unreachable manager or an exceeded deadline, log their
            // details only at Verbose; other exceptions log them at Error.
            Log.For(this).Here(ex).Verbose(ex, string.Empty);
            Log.For(this).Error("Unable to connect to Licensing Manager");
            isRunning = false;
        }
        catch (Exception ex)
        {
            Log.For(this).Error("Error while connecting to Licensing Manager");
            Log.For(this).Here(ex).Error(ex, string.Empty);
            isRunning = false;
        }

        // Each call overwrites any state set through SetAppClientIsRunningState.
        IsAppClientRunning = isRunning;
        Log.For(this).Debug("Licensing Manager liveness status [{alive}]", isRunning);

        return isRunning;
    }
}
