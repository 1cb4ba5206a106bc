/*
 * Contract for the licence update operations a host can call: product key activation, updating all
 * licences, chosen ones, or those from a file or content string, an asynchronous update attempt
 * with optional progress and cancellation, and the warranty plan status.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.ApiModels;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public interface ILicenseUpdater
    {
        bool ActivateProductKey(string productKey, IntPtr parentHandle);

        bool UpdateAllLicenses(IntPtr parentHandle);

        Task<bool> TryLicenseUpdateAsync(IProgress<ProgressState> progressState = null, CancellationTokenSource cts = null);

        bool UpdateFromFile(string filename, IntPtr parentHandle);

        bool UpdateFromString(string updateContent);

        bool UpdateLicenses(IntPtr parentHandle, IEnumerable<string> haspIDs);

        WarrantyPlanResult GetWarrantyPlanStatus();
    }
}
