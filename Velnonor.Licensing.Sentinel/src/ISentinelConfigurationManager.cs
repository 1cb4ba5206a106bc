/*
 * Declares reading and changing of the license manager's admin configuration: access restrictions,
 * server and remote addresses, remote and broadcast access and detach settings, plus per-product
 * detach information.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel
{
    public interface ISentinelConfigurationManager
    {
        void AddAccessRestriction(string accessRestriction);
        bool AddAccessRestrictions(string host, bool allow);
        void AddRemoteServerAddress(string remoteAddr);
        bool AddServerAddress(string server);
        void ClearAccessRestrictions();
        void ClearRemoteServerAddresses();
        /// <summary>
        /// Remote-client access is set and read as a string, while remote access as a whole is set
        /// and read as a bool.
        /// </summary>
        bool EnableAccessFromRemoteClient(string access);
        bool EnableRemoteAccess(bool enable);
        IEnumerable<string> GetAccessRestrictions();
        XmlAdminConfig GetConfiguration();
        List<XmlAdminProduct> GetProductDetachInformation(int productId, string haspId = "");
        IEnumerable<string> GetServerAddresses();
        string IsAccessFromRemoteClientEnabled();
        bool IsRemoteAccessEnabled();
        bool IsBroadcastSearchEnabled();
        /// <summary>
        /// The removal methods take several entries at once, unlike the add methods, which take
        /// one.
        /// </summary>
        bool RemoveAccessRestrictionAddress(IEnumerable<string> restrictions);
        bool RemoveServerAddress(IEnumerable<string> hosts);
        void SetAllowRemote(bool allowRemote);
        void SetDetachConfiguration(bool enable, int maxdays);
    }
}
