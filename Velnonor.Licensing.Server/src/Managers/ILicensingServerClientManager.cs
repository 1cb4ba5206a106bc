/*
 * Creates, looks up and removes licensing server clients keyed by a Guid, reporting creation and
 * removal as booleans.
 */
using System;

using Velnonor.Licensing.Models;
using Velnonor.Licensing.Server.Clients;

namespace Velnonor.Licensing.Server.Managers;

///<exclude/>
interface ILicensingServerClientManager
{
    bool CreateNewClient(VendorCodeType vendorCodeType, FeatureOccupationStrategy featureStrategy, Guid clientId);
    bool RemoveClient(Guid appId);
    ILicensingServerClient GetClient(Guid appId);
}
