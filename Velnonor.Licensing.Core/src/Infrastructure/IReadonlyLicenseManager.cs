/*
 * Contract for reading licenses and exchanging license data with containers. It lists license
 * models, either all of them or one by id. It applies V2C content and produces C2V, fingerprint,
 * host and transfer data as strings. It detaches, returns and transfers products, reporting those
 * operations through IUpdateLicenseResult. Vendor codes are registered by id and exposed as a
 * dictionary.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Models;


namespace Velnonor.Licensing.Core.Infrastructure
{
    public interface IReadonlyLicenseManager
    {
        Dictionary<string, string> VendorCodes { get; }
        void AddVendorCode(string id, string vendorCode);
        IEnumerable<LicenseModel> GetLicensesInfo();
        LicenseModel GetLicensesInfo(string haspId);
        IUpdateLicenseResult ApplyV2C(string v2cContent);
        IEnumerable<LicenseModel> GetRehostableKeys();
        /// <summary>
        /// remoteHostName defaults to an empty string when the caller omits it.
        /// </summary>
        string GetTransferInfo(string containerId, string vendorKey, string remoteHostName = "");
        IUpdateLicenseResult DetachProduct(int productId, int duration, string containerId);
        IUpdateLicenseResult ReturnProduct(string containerId);
        SentinelStatus HeartBeat();
        string GetC2V(string containerId);
        string GetFingerprint(string vendorKey);
        string GetHostData(string vendorKey, string containerId, string type, bool includePortLock);
        IUpdateLicenseResult TransferLicense(string vendorKey, string containerId);
        string GetActivationC2VContentForContainerId(string vendorKey, string containerId, string keyType);
    }
}
