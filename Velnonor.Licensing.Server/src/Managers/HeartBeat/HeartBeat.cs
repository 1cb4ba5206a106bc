/*
 * Names the two kinds of client whose heartbeats are tracked.
 */
namespace Velnonor.Licensing.Server.Managers.HeartBeat;

///<exclude/>
public enum HeartBeat
{
    UiClient,
    LicensingClient
}
