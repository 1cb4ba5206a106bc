/*
 * Runs a small sign-in service inside the test process on a loopback port that FreeUrl picks. The
 * constructor maps discovery, key-set and token routes on one WebApplication. Clients can only
 * reach it after StartAsync, and DisposeAsync shuts it down. Each instance signs tokens with its
 * own RSA key and publishes the public half under key id "test", so a validator that follows
 * discovery to /jwks can check those tokens.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace Velnonor.Tests.Chassis
{
    // A sign-in service on 127.0.0.1 for the tests: discovery, its signing key, and a client-credentials
    // token endpoint that gives clients with the secret "secret" a token of the scopes they ask for.
    internal sealed class LocalAuthority : IAsyncDisposable
    {
        private readonly WebApplication _app = WebApplication.Create();
        private readonly RsaSecurityKey _key = new RsaSecurityKey(RSA.Create(2048)) { KeyId = "test" };

        /// <summary>
        /// Fixed when the instance is built and used both as the listen address and as the issuer,
        /// so the token's iss matches what discovery reports.
        /// </summary>
        public string Url { get; } = FreeUrl();

        public LocalAuthority(string audience)
        {
            _app.Urls.Add(Url);
            _app.MapGet("/.well-known/openid-configuration", () => Results.Json(new { issuer = Url, jwks_uri = Url + "/jwks", token_endpoint = Url + "/connect/token" }));
            _app.MapGet("/jwks", () =>
            {
                // false exports only the public modulus and exponent, and these are written
                // base64url-encoded as the JWK fields n and e.
                var rsa = _key.Rsa.ExportParameters(false);
                return Results.Json(new { keys = new[] { new { kty = "RSA", use = "sig", kid = _key.KeyId, n = Base64UrlEncoder.Encode(rsa.Modulus), e = Base64UrlEncoder.Encode(rsa.Exponent) } } });
            });
            _app.MapPost("/connect/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                // Expects "Basic " followed by base64 of "id:secret"; for example "app:secret"
                // splits to client[0] = "app" and client[1] = "secret".
                var client = Encoding.UTF8.GetString(Convert.FromBase64String(request.Headers.Authorization.ToString().Substring("Basic ".Length))).Split(':');
                if (form["grant_type"] != "client_credentials" || client[1] != "secret")
                    return Results.Json(new { error = "invalid_client" }, statusCode: 400);
                // The scope form field is split on spaces into an array claim, so "read write"
                // becomes ["read", "write"]; the audience comes from the constructor and the token
                // lives for one hour, matching expires_in 3600.
                var token = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
                {
                    Issuer = Url,
                    Audience = audience,
                    Expires = DateTime.UtcNow.AddHours(1),
                    Claims = new Dictionary<string, object> { ["client_id"] = client[0], ["scope"] = form["scope"].ToString().Split(' ') },
                    SigningCredentials = new SigningCredentials(_key, SecurityAlgorithms.RsaSha256)
                });
                return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 3600 });
            });
        }

        public Task StartAsync() => _app.StartAsync();

        public ValueTask DisposeAsync() => _app.DisposeAsync();

        /// <summary>
        /// Binding port 0 lets the OS choose a free port, which is read back and released at once
        /// so the WebApplication can bind it afterwards.
        /// </summary>
        internal static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port;
        }
    }
}
