/*
 * Declares the notifications the server pushes to the application about background-app state,
 * driver status, license changes and update results. Every call returns a
 * LicensingManagerRequestResult of bool.
 */
using Velnonor.Licensing.Server.Models;
using Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Licensing.Server.Clients;

///<exclude/>
internal interface ILicensingServerToAppClient
{
    /// <summary>
    /// None of these calls takes a client id.
    /// </summary>
    LicensingManagerRequestResult<bool> BGAppRunningState(BGAppRunningStateRequest request);

    LicensingManagerRequestResult<bool> DriverStatus(DriverStatusRequest request);
        
    LicensingManagerRequestResult<bool> LicensesAdded(LicensesAddedRequest request);

    LicensingManagerRequestResult<bool> LicensesRemoved(LicensesRemovedRequest request);

    LicensingManagerRequestResult<bool> LicensesChanged(LicensesChangedRequest request);

    LicensingManagerRequestResult<bool> LicenseStatusChanged(LicenseStatusChangedRequest request);

    LicensingManagerRequestResult<bool> LicenseUpdateResult(LicenseUpdateResultRequest request);
}
