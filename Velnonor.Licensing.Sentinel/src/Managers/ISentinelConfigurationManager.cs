using System.Collections.Generic;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Managers
{
    public interface ISentinelConfigurationManager
    {
        AdminApiResponse<XmlAdminConfig> GetConfiguration();

        /// <summary>
        /// Access is one of NoOne, Secure, Split or Anyone.
        /// </summary>
        AdminApiResponse<bool> EnableAccessFromRemoteClient(RemoteAccess access);

        AdminApiResponse<bool> EnableAccessToRemoteHost(bool enable);

        /// <summary>
        /// Adds an access restriction item.
        /// </summary>
        /// <param name="accessRestriction">The access restriction item to be added - "allow=192.168.0.*" for example.</param>
        /// <returns>The info of the operation.</returns>
        AdminApiResponse<bool> AddAccessRestriction(string accessRestriction);

        /// <summary>
        /// Builds the restriction entry from a host and an allow or deny flag.
        /// </summary>
        AdminApiResponse<bool> AddAccessRestriction(string host, bool allow);

        /// <summary>
        /// Replaces the whole restriction list rather than adding to it.
        /// </summary>
        AdminApiResponse<bool> SetAccessRestrictions(IEnumerable<string> restrictions);

        AdminApiResponse<bool> ClearAccessRestrictions();

        /// <summary>
        /// Add a remote server to the list.
        /// </summary>
        /// <param name="remoteAddr">The remote server address.</param>
        AdminApiResponse<bool> AddServerAddress(string remoteAddr);

        /// <summary>
        /// Clear and Set the remote server address.
        /// </summary>
        /// <param name="hosts">The remote server addresses.</param>
        AdminApiResponse<bool> SetServerAddresses(IEnumerable<string> hosts);

        /// <summary>
        /// The maxdays value sets the detach limit, in days, when enable is true.
        /// </summary>
        AdminApiResponse<bool> SetDetachConfiguration(bool enable, int maxdays);

        /// <summary>
        /// Set whether the access to remote license managers is allowed.
        /// </summary>
        /// <param name="allowRemote">True to enable otherwise false.</param>
        AdminApiResponse<bool> SetAllowRemote(bool allowRemote);

        /// <summary>
        /// Clear out the whole remote server address.
        /// </summary>
        AdminApiResponse<bool> ClearRemoteServerAddresses();

        /// <summary>
        /// Get the session info.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <param name="haspId">The hasp id.</param>
        AdminApiResponse<IEnumerable<XmlAdminSessions>> GetSessionInformation(int productId, string haspId);

        /// <summary>
        /// Obtains the detach information for the given product and container.
        /// </summary>
        /// <param name="productId">The product ID.</param>
        /// <param name="haspId">The container ID.</param>
        AdminApiResponse<IEnumerable<XmlAdminProduct>> GetProductDetachInformation(int productId, string haspId = "");


        /// <summary>
        /// Obtains the feature information for all features in the given container.
        /// </summary>
        /// <param name="haspId">The container ID.</param>
        AdminApiResponse<IEnumerable<XmlAdminFeature>> GetFeaturesInformation(string haspId = "");

        /// <summary>
        /// Writes the product definitions for the Velnonor vendor code.
        /// </summary>
        AdminApiResponse<bool> SetVelnonorProductDefinitions();

        AdminApiResponse<bool> SetBuildItProductDefinitions();
    }
}
