/*
 * Tracks subscribed clients by id and kind and records their heartbeats. It exposes
 * connected-client counts as a current snapshot, as an observable stream and per kind.
 */
using System;

namespace Velnonor.Licensing.Server.Managers.HeartBeat;

///<exclude/>
public interface IHeartBeatManager : IDisposable
{
    void SubscribeClient(Guid clientId, Managers.HeartBeat.HeartBeat clientType);
    void UnSubscribeClient(Guid clientId, Managers.HeartBeat.HeartBeat clientType);
    void RegisterHeartBeat(Guid clientId, Managers.HeartBeat.HeartBeat clientType);
    IObservable<NumberOfConnectedClients> ConnectedClients { get; }
    NumberOfConnectedClients CurrentConnectedClients { get; }
    int NumberOfConnectedClientsForType(Managers.HeartBeat.HeartBeat clientType);
}
