/*
 * Handles an outdated client of the one heartbeat kind it supports.
 */
using System;

namespace Velnonor.Licensing.Server.Managers.HeartBeat;

///<exclude/>
interface IHeartBeatOutdatedAction
{
    Managers.HeartBeat.HeartBeat SupportedHeartBeatClient { get; }
    void ProcessOutdatedClient(Guid clientId);
}
