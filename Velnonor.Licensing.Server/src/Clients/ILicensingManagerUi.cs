/*
 * Declares the user-interface calls the server makes on the licensing manager. Each call returns a
 * LicensingManagerRequestResult that holds either the reply or the failure.
 */
using System;

using Velnonor.Licensing.Server.Models;
using Velnonor.Licensing.Service.Library.ServerToApp;

namespace Velnonor.Licensing.Server.Clients;

///<exclude/>
interface ILicensingManagerUi
{
    LicensingManagerRequestResult<ShowMessageReply> ShowMessage(ShowMessageRequest request, Guid clientId);

    /// <summary>
    /// ShowManager is the only call here that takes no client id, so it is not tied to any one
    /// client.
    /// </summary>
    LicensingManagerRequestResult<bool> ShowManager(ShowManagerRequest request);
        
    LicensingManagerRequestResult<ShowProgressReply> ShowProgress(ShowProgressRequest request, Guid clientId);

    LicensingManagerRequestResult<ProgressReportStatus> ProgressReport(ProgressReportRequest request, Guid clientId);

    LicensingManagerRequestResult<bool> CloseWindow(CloseWindowRequest request,Guid clientId);

    LicensingManagerRequestResult<ShowLicenseSelectionWindowReply> ShowLicenseSelectionWindow(ShowLicenseSelectionWindowRequest request, Guid clientId);
}
