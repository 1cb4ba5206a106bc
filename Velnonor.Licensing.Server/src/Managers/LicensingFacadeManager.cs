/*
 * Keeps one licensing facade per application Guid in a plain dictionary, refuses a second facade
 * for an id already present, and returns null on lookup of an unknown id.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Server.Infrastructure;

namespace Velnonor.Licensing.Server.Managers
{
    internal class LicensingFacadeManager : ILicensingFacadeManager
    {
        private readonly Dictionary<Guid, LicensingFacade> _facades;
        public LicensingFacadeManager()
        {
            _facades = new Dictionary<Guid, LicensingFacade>();
        }

        /// <summary>
        /// Returns false and keeps the existing facade when appId is already registered, so the
        /// first facade added for an id stays until it is removed.
        /// </summary>
        public bool AddFacadeForRequester(LicensingFacade facade, Guid appId)
        {
            if (_facades.ContainsKey(appId))
            {
                // Already connected Facade...
                return false;
            }

            _facades[appId] = facade;
            return true;
        }

        public bool RemoveFacadeForRequester(Guid appId)
        {
            if(_facades.ContainsKey(appId))
            {
                _facades.Remove(appId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null rather than throwing when no facade is registered for appId.
        /// </summary>
        public LicensingFacade GetFacadeForRequester(Guid appId)
        {
            if(_facades.ContainsKey(appId))
            {
                return _facades[appId];
            }

            return null;
        }
    }
}
