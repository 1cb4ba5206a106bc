/*
 * Asynchronous contract for refreshing licenses: by HASP ids, all at once, from V2C file content
 * or from an update string. It also covers warranty-plan lookup for containers and an update
 * attempt driven by a list of features.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.ApiModel;
namespace Velnonor.Licensing.Logic
{
    public interface ILicenseUpdater
    {
        Task<WarrantyPlanResult> GetWarrantyPlanStatusAsync(IEnumerable<string> containersIds);
        Task<bool> UpdateLicensesAsync(IEnumerable<string> haspIDs);
        Task<bool> UpdateAllLicensesAsync();
        Task<IUpdateLicenseResult> UpdateFromFileAsync(string v2cContent);
        Task<IUpdateLicenseResult> UpdateFromStringAsync(string updateContent);
        Task<bool> TryLicenseUpdateAsync(List<LicenseFeature> features);
    }
}
