/*
 * Holds one gRPC channel to port 4551 on the local loopback address, opened with insecure
 * credentials at construction.
 */
using System.Collections.Concurrent;
using Grpc.Core;

namespace Velnonor.Licensing.Server.Managers
{
    internal sealed class GrpcChannelManager
    {
        public Channel Channel { get; }

        public GrpcChannelManager()
        {
            Channel = new Channel($"127.0.0.1:{4551}", ChannelCredentials.Insecure);
        }
    }
}
