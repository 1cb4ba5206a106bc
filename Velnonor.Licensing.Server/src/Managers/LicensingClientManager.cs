/*
 * Keeps one licensing client per id in an in-memory dictionary. Each client is built from a vendor
 * code and from services resolved from the injected provider. Creation adds a client only for an
 * id that is not yet used, and lookup and removal go by the same id.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using AutoMapper.Configuration;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Managers;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Server.Clients;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Logging;
using Microsoft.Extensions.DependencyInjection;
using IServiceProvider = System.IServiceProvider;

namespace Velnonor.Licensing.Server.Managers
{
    internal class LicensingClientManager : ILicensingServerClientManager
    {
        private readonly IServiceProvider _provider;

        private readonly Dictionary<Guid, ILicensingServerClient> _licensingClients;

        public LicensingClientManager(IServiceProvider provider)
        {
            _provider = provider;
            _licensingClients = new Dictionary<Guid, ILicensingServerClient>();
        }

        /// <summary>
        /// Returns false and keeps the existing client when the id is already taken. Otherwise it
        /// builds a Sentinel license manager for the mapped vendor code and wraps it in a new
        /// client.
        /// </summary>
        public bool CreateNewClient(VendorCodeType vendorCodeType, FeatureOccupationStrategy featureStrategy, Guid clientId)
        {
            if (_licensingClients.ContainsKey(clientId))
            {
                return false;
            }

            string vendorCode = VendorCodesMapper.GetVendorCode(vendorCodeType);
            var licenseManager = new SentinelLicenseManager(clientId, vendorCode, _provider.GetRequiredService<ILogInManager>());
            
            // GetRequiredService throws when a service is not registered, and in that case nothing
            // is stored under the id.
            var client = new LicensingServerClient(featureStrategy, licenseManager, _provider.GetRequiredService<IReadonlyLicenseManager>(), 
                _provider.GetRequiredService<ILicensingManagerUi>(), _provider.GetRequiredService<Persistence.Repositories.IRepositoryFactory>(), _provider.GetRequiredService<IMapper>(), clientId);
            _licensingClients[clientId] = client;

            return true;
        }

        /// <summary>
        /// Returns true only when a client with this id existed and was removed. An unknown id
        /// changes nothing.
        /// </summary>
        public bool RemoveClient(Guid appId)
        {
            if (_licensingClients.ContainsKey(appId))
            {
                _licensingClients.Remove(appId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null instead of throwing when no client was created for the id.
        /// </summary>
        public ILicensingServerClient? GetClient(Guid appId)
        {
            if (_licensingClients.TryGetValue(appId, out var client))
            {
                return client;
            }

            return null;
        }
    }
}
