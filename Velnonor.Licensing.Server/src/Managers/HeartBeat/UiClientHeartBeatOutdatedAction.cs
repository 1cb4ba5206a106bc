/*
 * Reacts to a timed-out UI client by telling the app manager publisher that the app client is no
 * longer running. HeartBeatManager selects it for entries of the UiClient type.
 */
using Velnonor.Licensing.Server.Monitors;

namespace Velnonor.Licensing.Server.Managers.HeartBeat;

internal class UiClientHeartBeatOutdatedAction : IHeartBeatOutdatedAction
{
    private readonly IAppManagerClientPublisher _appManagerClientPublisher;

    public UiClientHeartBeatOutdatedAction(IAppManagerClientPublisher appManagerClientPublisher)
    {
        _appManagerClientPublisher = appManagerClientPublisher;
    }

    public HeartBeat SupportedHeartBeatClient => HeartBeat.UiClient;

    public void ProcessOutdatedClient(Guid clientId)
    {
        // The client ID is not used, so any timed-out UI client clears the same single running
        // state.
        _appManagerClientPublisher.SetAppClientIsRunningState(false);
    }
}
