/*
 * Handles a timed-out licensing client for HeartBeatManager, which selects it through
 * SupportedHeartBeatClient. It looks up the client for the requester ID through ServiceHelper and
 * calls LogoutAll on it.
 */
using Velnonor.Licensing.Server.Helpers;

namespace Velnonor.Licensing.Server.Managers.HeartBeat;

internal class LicensingClientHeartBeatOutdatedAction : IHeartBeatOutdatedAction
{
    private readonly ILicensingServerClientManager _licensingClientManager;

    public LicensingClientHeartBeatOutdatedAction(ILicensingServerClientManager licensingClientManager)
    {
        _licensingClientManager = licensingClientManager;
    }

    public HeartBeat SupportedHeartBeatClient => HeartBeat.LicensingClient;

    public void ProcessOutdatedClient(Guid clientId)
    {
        var licensingClient = ServiceHelper.GetLicensingClientForRequester(_licensingClientManager, clientId);
        // A client ID with no matching licensing client is skipped without error.
        licensingClient?.LogoutAll();
    }
}
