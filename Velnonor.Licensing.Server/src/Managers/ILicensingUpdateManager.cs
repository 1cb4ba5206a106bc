/*
 * Updates license containers by id asynchronously. It raises events when a container is queued,
 * starts updating and ends with a result. Per-container status can be queried, and Stop is part of
 * the contract.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Velnonor.Licensing.Server.Models;

namespace Velnonor.Licensing.Server.Managers;
public interface ILicensingUpdateManager
{
    event EventHandler<string> LicenseQueued;
    event EventHandler<string> LicenseUpdateStart;
    event EventHandler<LicenseUpdateResultModel> LicenseUpdateEnd;
    Task<IEnumerable<LicenseUpdateResultModel>> UpdateLicensesAsync(IEnumerable<string> containerIds);
    UpdateManagerLicenseStatus GetLicenseUpdateStatus(string containerId);
    void Stop();
}
