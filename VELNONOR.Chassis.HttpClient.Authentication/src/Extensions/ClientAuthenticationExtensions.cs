/*
 * Wires outgoing HTTP clients to OAuth client-credentials access tokens in the service collection.
 * AddClientsManagement first registers every token request through AddAccessTokenManagement. It
 * then registers one named HTTP client per ClientInfo, which gets its token from the token client
 * whose Name matches ClientInfo.TokenClientName. Credentials that carry a certificate switch the
 * token request to the mutual-TLS endpoint. They also attach the certificate, with Secret as its
 * password, to both the token backchannel and the matching API clients. Backchannel calls retry
 * transient failures with exponential backoff plus jitter.
 */
using IdentityModel.AspNetCore.AccessTokenManagement;
using IdentityModel.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Polly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace VELNONOR.Chassis.HttpClient.Authentication.Extensions
{
    public static class ClientAuthenticationExtensions
    {
        private const int MaxRetriesAllowed = 3;
        private const int MaxJitterOnWaitTimeAllowedInMillis = 100;

        public static IServiceCollection AddClientsManagement(this IServiceCollection services, string authority,
            ICollection<CredentialsTokenRequest> tokenRequests, ICollection<ClientInfo> clients)
        {
            // Null and empty collections are both rejected with ArgumentNullException, so at least
            // one client must be supplied.
            if (clients == null || !clients.Any()) throw new ArgumentNullException(nameof(clients));

            // Token clients are registered before the HTTP clients that refer to them by name;
            // this call also rejects null or empty token requests.
            services.AddAccessTokenManagement(authority, tokenRequests);

           
            foreach (var clientInfo in clients)
            {
                // The configure lambda runs when a client is created, so an invalid BaseAddress
                // fails at that point rather than during registration.
                var clientBuilder = services.AddClientAccessTokenHttpClient(clientInfo.Name, clientInfo.TokenClientName, client =>
                {
                    client.BaseAddress = new Uri(clientInfo.BaseAddress);
                });

                var credentials = tokenRequests.FirstOrDefault(t => t.Name == clientInfo.TokenClientName);
                // Each client must name an existing token request; a mismatch throws with the
                // missing name as the exception message.
                if (credentials ==  null) throw new ArgumentException(clientInfo.TokenClientName); 
                if (credentials.Certificate != null)
                {
                    clientBuilder.AddCertificate(credentials.Certificate, credentials.Secret);
                }
            }

            return services;
        }

        public static IHttpClientBuilder AddCertificate(this IHttpClientBuilder clientBuilder, byte[] certificate, string secret)
        {
            // The factory builds a new handler, loading the certificate from its bytes again, each
            // time the handler pipeline is created.
            return clientBuilder.ConfigurePrimaryHttpMessageHandler(() => ClientCertificateHandler(certificate, secret));
        }

      
        private static X509Certificate2 GetCertificate(string thumbprint)
        {

            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            var found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
            store.Close();

            if (found.Count == 0) throw new SecurityException(string.Concat("No certificate was found for thumbprint: " , thumbprint , " ."));

            return found[0];
        }

        private static HttpClientHandler ClientCertificateHandler(byte[] certificate, string secret)
        {
            // Secret doubles as the password used to open the certificate data.
            var cert = new X509Certificate2(certificate, secret);
            var handler = new HttpClientHandler();
            handler.ClientCertificates.Add(cert);
            return handler;
        }


        public static void AddAccessTokenManagement(this IServiceCollection services, string authority,
            ICollection<CredentialsTokenRequest> tokenRequests)
        {
            if (tokenRequests == null || !tokenRequests.Any()) throw new ArgumentNullException(nameof(tokenRequests));

            // The options delegate runs when options are resolved, so tokenRequests is read at
            // that point rather than during registration.
            var builder = services.AddAccessTokenManagement(options =>
            {
                foreach (var token in tokenRequests)
                {
                    var reqBuilder = new ClientCredentialsTokenRequest();
                    string endpoint;
                    if (token.Certificate == null)
                    {
                        // Only secret-based credentials send ClientSecret; certificate credentials
                        // authenticate through the TLS client certificate instead.
                        reqBuilder.ClientSecret = token.Secret;
                        endpoint = "/connect/token";
                    }
                    else
                    {
                        endpoint = "/connect/mtls/token";
                    }

                    // The endpoint is appended to authority as is, e.g. authority "A" gives
                    // "A/connect/token" or "A/connect/mtls/token".
                    reqBuilder.Address = authority + endpoint;
                    reqBuilder.ClientId = token.Id;
                    reqBuilder.Scope = token.Scope;
                    // Registered under the request's Name, which ClientInfo.TokenClientName must
                    // match.
                    options.Client.Clients.Add(token.Name, reqBuilder);
                }
            })
            .ConfigureBackchannelHttpClient().AddTransientHttpErrorPolicy(ConfigureRetryPolicy());

            // The token backchannel has one primary handler, so only the first certificate
            // request's certificate is attached to it; other certificate credentials share that channel.
            var defaultTokenRequest = tokenRequests.FirstOrDefault(t => t.Certificate != null);
            if (defaultTokenRequest?.Certificate != null)
            {
                builder.ConfigurePrimaryHttpMessageHandler(() =>
                    ClientCertificateHandler(defaultTokenRequest.Certificate, defaultTokenRequest.Secret));
            }
        }

        private static void TryAddDiscoveryCache(this IServiceCollection services, string authority)
        {
            if (string.IsNullOrWhiteSpace(authority)) throw new ArgumentNullException(nameof(authority));

            services.TryAdd(services.AddHttpClient());

            services.TryAddSingleton<IDiscoveryCache>(r =>
            {
                var factory = r.GetRequiredService<IHttpClientFactory>();
                return new DiscoveryCache(authority, () => factory.CreateClient());
            });
        }

        private static Func<PolicyBuilder<HttpResponseMessage>, IAsyncPolicy<HttpResponseMessage>> ConfigureRetryPolicy()
        {
            // One Random is created per call and shared by every retry the returned policy
            // schedules.
            var jitter = new Random();

            // Retries up to three times, waiting 2^attempt seconds plus 0–99 ms of jitter: about 2
            // s, then 4 s, then 8 s.
            return policy => policy.WaitAndRetryAsync(
                MaxRetriesAllowed,
                retryAttempt =>
                    TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)) +
                    TimeSpan.FromMilliseconds(jitter.Next(0,MaxJitterOnWaitTimeAllowedInMillis)));
        }
    }
}
