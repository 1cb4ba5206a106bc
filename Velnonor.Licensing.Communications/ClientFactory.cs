using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Grpc.Net.Client;
using Velnonor.Licensing.Communications.Properties;
using Velnonor.Licensing.Service.Library.AppToServer;
using Velnonor.Licensing.Service.Library.Server;

namespace Velnonor.Licensing.Communications
{
    /// <summary>
    /// Clients of the Licensing Service (https://127.0.0.1:4550). They present the client
    /// certificate and accept only a server certificate issued by the same authority.
    /// All clients share one channel.
    /// </summary>
    public static class ClientFactory
    {
        public const string ServiceAddress = "https://127.0.0.1:4550";

        private static readonly Lazy<GrpcChannel> Channel = new Lazy<GrpcChannel>(CreateChannel);

        /// <summary>
        /// The channel that the clients share, for callers that make other clients of the service.
        /// </summary>
        public static GrpcChannel ServiceChannel => Channel.Value;

        /// <summary>
        /// Client of the License Manager's API (AppToServer).
        /// </summary>
        public static LicensingAppToServerAPI.LicensingAppToServerAPIClient CreateUiClient()
        {
            return new LicensingAppToServerAPI.LicensingAppToServerAPIClient(Channel.Value);
        }

        /// <summary>
        /// Client of the licensed applications' API (ClientToServer). Calls carry the
        /// application's id in the "velnonor-client-id" header.
        /// </summary>
        public static LicensingAPI.LicensingAPIClient CreateClient()
        {
            return new LicensingAPI.LicensingAPIClient(Channel.Value);
        }

        private static GrpcChannel CreateChannel()
        {
            var clientCertificate = new X509Certificate2(
                DataManager.ClientGetBytes(Resources.client_pfx),
                DataManager.ClientGetString(Resources.client_pfx_key));
            var authority = new X509Certificate2(DataManager.ClientGetBytes(Resources.ca_cer));

            var handler = new SocketsHttpHandler();
            handler.SslOptions.ClientCertificates = new X509CertificateCollection { clientCertificate };
            handler.SslOptions.RemoteCertificateValidationCallback = (_, certificate, _, errors) =>
                IsIssuedBy(certificate, errors, authority);

            return GrpcChannel.ForAddress(ServiceAddress, new GrpcChannelOptions { HttpHandler = handler });
        }

        private static bool IsIssuedBy(X509Certificate certificate, SslPolicyErrors errors, X509Certificate2 authority)
        {
            if (certificate == null || (errors & ~SslPolicyErrors.RemoteCertificateChainErrors) != SslPolicyErrors.None) {
                return false;
            }

            using var chain = new X509Chain();
            chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
            chain.ChainPolicy.CustomTrustStore.Add(authority);
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            using var presented = new X509Certificate2(certificate);
            return chain.Build(presented);
        }
    }
}
