/*
 * Declares a contract that adds, removes and returns a LicensingFacade for each application Guid,
 * with add and remove reporting success as a bool.
 */
using Velnonor.Licensing.Server.Infrastructure;
using System;

namespace Velnonor.Licensing.Server.Managers
{
    interface ILicensingFacadeManager
    {
        bool AddFacadeForRequester(LicensingFacade facade, Guid appId);
        bool RemoveFacadeForRequester(Guid appId);
        LicensingFacade GetFacadeForRequester(Guid appId);
    }
}
