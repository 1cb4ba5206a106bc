/*
 * Sends server-to-app notifications and manager user-interface requests over one gRPC client,
 * which the injected factory creates. Every method runs its remote call through ExecuteOperation.
 * ExecuteOperation first asks the licensing manager whether it is running, and if it is not,
 * returns NotRunning without calling out. Calls that take a client id also send metadata holding
 * the assembly version and that id. Notifications whose replies are ignored report true once the
 * call returns without throwing. Failures come back as a result holding the exception and are not
 * thrown.
 */
using System;

using Velnonor.Licensing.Logging;
using Velnonor.Licensing.InTouchUtilities;
using Velnonor.Licensing.Server.Models;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.Interfaces;
using Velnonor.Licensing.Service.Library.ServerToApp;

using Grpc.Core;

namespace Velnonor.Licensing.Server.Clients;

///<exclude/>
internal class LicensingServerToAppClient : ILicensingServerToAppClient, ILicensingManagerUi
{
    /// <summary>
    /// Created once in the constructor and shared by every call.
    /// </summary>
    private readonly LicensingServerToAppAPI.LicensingServerToAppAPIClient _client;
    private readonly string _version;
    private readonly ILicensingManager _licensingManager;

    public LicensingServerToAppClient(IServerToAppFactory serverToAppFactory, ILicensingManager licensingManager)
    {
        // The assembly version is sent as the "velnonor-api-version" header on every per-client
        // call; Version is null when the assembly has none, which would throw here.
        _version = GetType().Assembly.GetName().Version.ToString();
        _client = serverToAppFactory.CreateClient();
        _licensingManager = licensingManager;
    }

    public LicensingManagerRequestResult<bool> BGAppRunningState(BGAppRunningStateRequest request)
    {
        // Returns the reply's Success flag, so a false from the app arrives as a non-failed result
        // whose value is false.
        return ExecuteOperation(()=>_client.BGAppRunningState(request).Success);
    }

    public LicensingManagerRequestResult<ShowMessageReply> ShowMessage(ShowMessageRequest request, Guid clientId)
    {
        return ExecuteOperation(()=>_client.ShowMessage(request, getMetadata(clientId)));
    }

    public LicensingManagerRequestResult<bool> ShowManager(ShowManagerRequest request)
    {
        return ExecuteOperation(()=>_client.ShowManager(request).Success);
    }

    public LicensingManagerRequestResult<bool> DriverStatus(DriverStatusRequest request)
    {
        return ExecuteOperation(()=>
        {
            // The reply is discarded. Reaching the next line only means the call did not throw,
            // and that is reported as true.
            _client.DriverStatus(request);
            return true;
        });
    }
        
    public LicensingManagerRequestResult<bool> LicensesAdded(LicensesAddedRequest request)
    {
        return ExecuteOperation(()=>
        {
            _client.LicensesAdded(request);
            return true;
        });
    }

    public LicensingManagerRequestResult<bool> LicensesRemoved(LicensesRemovedRequest request)
    {
        return ExecuteOperation(()=>
        {
            _client.LicensesRemoved(request);
            return true;
        });
    }

    public LicensingManagerRequestResult<bool> LicensesChanged(LicensesChangedRequest request)
    {
        return ExecuteOperation(()=>
        {
            _client.LicensesChanged(request);
            return true;
        });
    }

    public LicensingManagerRequestResult<ShowProgressReply> ShowProgress(ShowProgressRequest request, Guid clientId)
    {
        return ExecuteOperation(()=>_client.ShowProgress(request, getMetadata(clientId)));
    }

    public LicensingManagerRequestResult<ProgressReportStatus> ProgressReport(ProgressReportRequest request, Guid clientId)
    {
        return ExecuteOperation(()=>_client.ProgressReport(request, getMetadata(clientId)).Status);
    }

    public LicensingManagerRequestResult<bool> CloseWindow(CloseWindowRequest request, Guid clientId)
    {
        // The reply's Closed flag becomes the value, so a window that stayed open still gives a
        // non-failed result.
        return ExecuteOperation(()=>_client.CloseWindow(request, getMetadata(clientId)).Closed);
    }

    public LicensingManagerRequestResult<bool> LicenseStatusChanged(LicenseStatusChangedRequest request)
    {
        return ExecuteOperation(() =>
        {
            _client.LicenseStatusChanged(request);
            return true;
        });
    }

    public LicensingManagerRequestResult<bool> LicenseUpdateResult(LicenseUpdateResultRequest request)
    {
        return ExecuteOperation(() =>
        {
            _client.LicenseUpdateResult(request);
            return true;
        });
    }

    public LicensingManagerRequestResult<ShowLicenseSelectionWindowReply> ShowLicenseSelectionWindow(
        ShowLicenseSelectionWindowRequest request, Guid clientId)
    {
        return ExecuteOperation(() => _client.ShowLicenseSelectionWindow(request, getMetadata(clientId)));
    }

    private LicensingManagerRequestResult<T> ExecuteOperation<T>(Func<T> operation)
    {
        try
        {
            // Checked before every call, so nothing is sent while the manager is not running. The
            // value is then default(T), for example false for bool or null for a reply type.
            if (!_licensingManager.IsRunning())
                return new LicensingManagerRequestResult<T>(default, UiStatusEnum.NotRunning);

            var result = operation.Invoke();
            return new LicensingManagerRequestResult<T>(result);
        }
        catch (RpcException ex)
        {
            // An RPC failure is logged twice: its details at verbose level, then a fixed
            // connection message at error level. The exception is returned inside the result.
            Log.For(this).Here(ex).Verbose(ex, string.Empty);
            Log.For(this).Error("Unable to connect to Licensing Manager");
            return new LicensingManagerRequestResult<T>(ex);
        }
        catch (Exception ex)
        {
            // Any other exception is logged at error level and returned the same way. This
            // includes one thrown by IsRunning, because that check also runs inside the try.
            Log.For(this).Here(ex).Error(ex, string.Empty);
            return new LicensingManagerRequestResult<T>(ex);
        }
    }

    /// <summary>
    /// Builds new metadata for each call. It holds the version header and the client id, which is
    /// written in Guid's default 36-character hyphenated form.
    /// </summary>
    private Metadata getMetadata(Guid clientId)
    {
        var metadata = new Metadata();
        metadata.Add("velnonor-api-version", this._version);
        metadata.Add("velnonor-client-id", clientId.ToString());
        return metadata;
    }
}
