using System;

using Velnonor.Licensing.Logging;
using Velnonor.Licensing.Server.Clients;
using Velnonor.Licensing.Server.Managers;

using Grpc.Core;

namespace Velnonor.Licensing.Server.Helpers
{
    internal static class ServiceHelper
    {
        /// <summary>
        /// Gets the currently registered <see cref="ILicensingServerClient"/> for the given <paramref name="context"/>
        /// </summary>
        /// <param name="licensingClientManager">The <see cref="ILicensingServerClientManager"/> to use</param>
        /// <param name="context">The <see cref="ServerCallContext"/> for the service call</param>
        /// <returns>An instance of <see cref="ILicensingServerClient"/></returns>
        internal static ILicensingServerClient GetLicensingClientForRequester(ILicensingServerClientManager licensingClientManager,
                                                                         ServerCallContext context)
        {
            Guid? clientId = GetClientId(context);

            return clientId == null
                ? null
                : GetLicensingClientForRequester(licensingClientManager, (Guid)clientId);
        }

        /// <summary>
        /// Removes the currently registered <see cref="ILicensingServerClient"/> for the given <paramref name="context"/>
        /// </summary>
        /// <param name="licensingClientManager">The <see cref="ILicensingServerClientManager"/> to use</param>
        /// <param name="context">The <see cref="ServerCallContext"/> for the service call</param>
        /// <returns><see langword="true"/> if removed <see langword="false"/> if not found</returns>
        internal static bool RemoveLicensingClientForRequester(ILicensingServerClientManager licensingClientManager,
                                                               ServerCallContext context)
        {
            Guid? clientId = GetClientId(context);

            return clientId != null && RemoveLicensingClientForRequester(licensingClientManager, (Guid)clientId);
        }

        /// <summary>
        /// Gets the currently registered <see cref="ILicensingServerClient"/> for the given <paramref name="clientId"/>
        /// </summary>
        /// <param name="licensingClientManager">The <see cref="ILicensingServerClientManager"/> to use</param>
        /// <param name="clientId">The <see cref="Guid.NewGuid()"/> of the client</param>
        /// <returns>An instance of <see cref="ILicensingServerClient"/></returns>
        internal static ILicensingServerClient GetLicensingClientForRequester(ILicensingServerClientManager licensingClientManager,
                                                                         Guid clientId)
        {
            try
            {
                return licensingClientManager.GetClient(clientId);
            }
            catch (Exception ex)
            {
                Log.For(typeof(ServiceHelper)).Here(ex).Error(ex, string.Empty);

                return null;
            }
        }

        /// <summary>
        /// Removes the currently registered <see cref="ILicensingServerClient"/> for the given <paramref name="clientId"/>
        /// </summary>
        /// <param name="licensingClientManager">The <see cref="ILicensingServerClientManager"/> to use</param>
        /// <param name="clientId">The <see cref="Guid.NewGuid()"/> of the client</param>
        /// <returns><see langword="true"/> if removed <see langword="false"/> if not found</returns>
        internal static bool RemoveLicensingClientForRequester(ILicensingServerClientManager licensingClientManager,
                                                               Guid clientId)
        {
            try
            {
                return licensingClientManager.RemoveClient(clientId);
            }
            catch (Exception ex)
            {
                Log.For(typeof(ServiceHelper)).Here(ex).Error(ex, string.Empty);

                return false;
            }
        }

        internal static Guid? GetClientId(ServerCallContext context)
        {
            string clientIdString = context.RequestHeaders.Get("velnonor-client-id")?.Value;

            return Guid.TryParse(clientIdString, out Guid clientId) == false
                ? null
                : clientId;
        }
    }
}
