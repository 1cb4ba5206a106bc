/*
 * Declares a disposable contract for subscribing and unsubscribing clients by string id,
 * registering their heartbeats and reporting a client count.
 */
using System;

namespace Velnonor.Licensing.Server.Managers
{
    public interface IHeartBeatManager : IDisposable
    {
        int NumberOfHeartBeatClients { get; }
        void SubscribeClient(string clientId);
        void UnSubscribeClient(string clientId);
        void RegisterHeartBeat(string clientId);
    }
}
