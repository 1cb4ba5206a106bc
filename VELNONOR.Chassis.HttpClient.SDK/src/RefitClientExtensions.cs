/*
 * Registers Refit clients that get a client access token handler for the named token request and,
 * when certificate info is given, a certificate read from disk into the same client builder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using VELNONOR.Chassis.HttpClient.Authentication.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Refit;

namespace VELNONOR.Chassis.HttpClient.SDK
{
    /// <summary>
    /// Holds a certificate file path and its secret, both passed unchanged to the builder's
    /// certificate setup.
    /// </summary>
    public class CertificateInfo
    {
        public string FileName { get; set; }
        public string Secret { get; set; }
    }

    public static class RefitClientExtensions
    {
        public static IHttpClientBuilder AddRefitClientAuthenticated<T>(this IServiceCollection services, string tokenRequestName, RefitSettings settings = null, CertificateInfo certificate = null) where T : class
        {
            var clientBuilder = services.AddRefitClient<T>(settings).AddClientAccessTokenHandler(tokenRequestName);
            // With a null certificate, the client keeps only the token handler.
            if (certificate != null)
            {
                AddCertificate(certificate, clientBuilder);
            }

            return clientBuilder;
        }

        private static void AddCertificate(CertificateInfo certificate, IHttpClientBuilder clientBuilder)
        {
            // The file is read when services are registered, so a bad path throws during setup
            // rather than on the first request.
            var certificateBytes = File.ReadAllBytes(certificate.FileName);
            clientBuilder.AddCertificate(certificateBytes, certificate.Secret);
        }

        public static IServiceCollection AddRefitClientAuthenticated(this IServiceCollection services, string tokenRequestName, IEnumerable<Type> refitClients, Action<System.Net.Http.HttpClient> configClient, RefitSettings settings = null, CertificateInfo certificate = null)
        {
            // Each type gets its own builder, and with a certificate the file is read again for
            // every type; an empty sequence registers nothing.
            foreach (var type in refitClients)
            {
                var clientBuilder = services.AddRefitClient(type, settings).ConfigureHttpClient(configClient).AddClientAccessTokenHandler(tokenRequestName);
                if (certificate != null)
                {
                    AddCertificate(certificate, clientBuilder);
                }
            }

            return services;
        }
    }
}
