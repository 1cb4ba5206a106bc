/*
 * Carries immutable client-credentials data for one named token client, with an optional
 * certificate that switches token requests to mutual TLS.
 */
using System.Linq;

namespace VELNONOR.Chassis.HttpClient.Authentication
{
    public class CredentialsTokenRequest
    {
        public string Name { get; }
        public string Id { get; }
        public string Secret { get; }
        public byte[] Certificate { get; }
        public string[] Scopes { get; }
        /// <summary>
        /// Joins scopes with spaces to form the request's scope value, e.g. {"read","write"} gives
        /// "read write"; null scopes give an empty string.
        /// </summary>
        public string Scope => Scopes == null ? string.Empty : string.Join(" ", Scopes);

        public CredentialsTokenRequest(string name, string id, string secret, string[] scopes = null)
        {
            Name = name;
            Id = id;
            Secret = secret;
            Scopes = scopes;
        }

        public CredentialsTokenRequest(string name, string id, string secret, byte[] certificate, string[] scopes = null) : this(name, id, secret, scopes)
        {
            Certificate = certificate;
        }
    }
}
