using System.Collections.Generic;
using System.Threading.Tasks;

using Velnonor.Licensing.Core.ApiModels;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Model;
using Velnonor.Licensing.Server.Models;

namespace Velnonor.Licensing.Server.Logic;

/// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="interface"]/summary'/>
public interface ILogicLicenseManager
{
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="GetLicensesInfo"]/summary'/>
    IEnumerable<LicenseModel> GetLicensesInfo();
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="UpdateLicenseContainers"]/summary'/>
    Task<List<LicenseUpdateResultModel>> UpdateLicenseContainers(IEnumerable<LicenseModel> containers);
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="GetRehostableKeys"]/summary'/>
    IEnumerable<LicenseModel> GetRehostableKeys();
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="TransferKey"]/summary'/>
    KeyTransferResult TransferKey(string keyID);
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="HeartBeat"]/summary'/>
    SentinelStatus HeartBeat();
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="GetConfiguration"]/summary'/>
    AdminApiResponse<XmlAdminConfig> GetConfiguration();
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="AddServer"]/summary'/>
    AdminApiResponse<bool> AddServerAddress(string server);
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="SetServers"]/summary'/>
    AdminApiResponse<bool> SetServerAddresses(IEnumerable<string> hosts);
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="AddAccessRestriction"]/summary'/>
    AdminApiResponse<bool> AddAccessRestriction(string host, bool allow);
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="SetAccessRestrictionAddresses"]/summary'/>
    AdminApiResponse<bool> SetAccessRestrictionAddresses(IEnumerable<string> restrictions);
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="EnableAccessToRemoteHost"]/summary'/>
    AdminApiResponse<bool> EnableAccessToRemoteHost(bool enable);
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="EnableAccessFromRemoteClient"]/summary'/>
    AdminApiResponse<bool> EnableAccessFromRemoteClient(RemoteAccess access);
    /// <include file='Documentation/ILogicLicenseManager.xml' path='ILogicLicenseManager/members[@name="ActivateLicense"]/summary'/>
    bool ActivateProductKey(string productKey);
}
