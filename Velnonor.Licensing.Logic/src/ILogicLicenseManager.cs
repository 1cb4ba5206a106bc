/*
 * Contract that LogicLicenseManager implements: listing license containers, updating them from the
 * license server, listing and transferring rehostable keys, activating product keys and checking
 * driver status.
 */
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.ApiModel;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Velnonor.Licensing.Logic
{
    public interface ILogicLicenseManager
    {
        IEnumerable<LicenseModel> GetLicensesInfo();
        Task<List<LicenseUpdateResultModel>> UpdateLicenseContainers(IEnumerable<LicenseModel> containers);
        IEnumerable<RehostableLicenseModel> GetRehostableKeys();
        List<KeyTransferResult> TransferKey(string keyID);
        bool ActivateProductKey(string productKey);
        DriverStatus HeartBeat();
    }
}
