using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Grpc.Core;
using Grpc.Net.Client;
using Velnonor.Licensing.Communications;
using Velnonor.Licensing.Service.Library.Common;
using Velnonor.Licensing.Service.Library.Server;
using Xunit;
using AppToServer = Velnonor.Licensing.Service.Library.AppToServer;

namespace Velnonor.Tests.Server
{
    [Collection(ServiceCollection.Name)]
    public class ServiceStartTests
    {
        [Fact]
        public void ClientFactoryClientsAreServed()
        {
            var client = ClientFactory.CreateClient();
            var headers = new Metadata { { "velnonor-client-id", Guid.NewGuid().ToString() } };

            var initialized = client.Initialize(new InitializeRequest {
                ApplicationArguments = new ApplicationArgumentsRequest { ApplicationName = "Tests", ApplicationVersion = "1.0", ApplicationCode = "1" },
                ServerArguments = new ServerArgumentsRequest { VendorCodeType = VendorCodeEnum.Velnonor },
                LicenseOptions = new LicenseOptionsRequest { FeatureOccupationStrategy = FeatureOccupationStrategyEnum.FeatureoccupationSimple }
            }, headers);
            Assert.Equal(InitializeStatus.InitializationOk, initialized.Status);

            Assert.True(client.HeartBeat(new HeartBeatRequest(), headers).Status);
            client.Shutdown(new ShutdownRequest(), headers);

            var running = ClientFactory.CreateUiClient().ServerRunningState(new AppToServer.ServerRunningStateRequest());
            Assert.True(running.Success);
        }

        [Fact]
        public void ClientWithoutTheAuthorityCertificateIsRefused()
        {
            using var key = RSA.Create(2048);
            using var own = new CertificateRequest("CN=Someone Else", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
            var handler = new SocketsHttpHandler();
            handler.SslOptions.ClientCertificates = new X509CertificateCollection { own };
            handler.SslOptions.RemoteCertificateValidationCallback = (_, _, _, _) => true;
            using var channel = GrpcChannel.ForAddress(ClientFactory.ServiceAddress, new GrpcChannelOptions { HttpHandler = handler });

            var client = new AppToServer.LicensingAppToServerAPI.LicensingAppToServerAPIClient(channel);

            var refused = Assert.Throws<RpcException>(() => client.ServerRunningState(new AppToServer.ServerRunningStateRequest()));
            // TLS 1.3 refuses the certificate after the client's side of the handshake, so the refusal
            // reaches the call either as a failed connection or as a broken request.
            Assert.Contains(refused.StatusCode, new[] { StatusCode.Unavailable, StatusCode.Internal });
        }
    }
}
