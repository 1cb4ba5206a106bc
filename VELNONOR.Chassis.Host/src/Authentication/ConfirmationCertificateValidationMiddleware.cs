/*
 * Request pipeline step that authenticates with the bearer scheme and reads the token's cnf claim.
 * When the claim is present, the client certificate must pass the certificate scheme and match the
 * claim's thumbprint. Otherwise the request is challenged and goes no further.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace VELNONOR.Chassis.Host.Authentication;

/// <summary>
/// A token bound to a client certificate (its "cnf" claim holds the certificate's "x5t#S256"
/// thumbprint) is accepted only on a request that presents that certificate. Tokens without "cnf",
/// and hosts without the bearer scheme, pass through.
/// </summary>
public class ConfirmationCertificateValidationMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ConfirmationCertificateValidationMiddlewareOptions _options;
    private readonly ILogger _logger;

    public ConfirmationCertificateValidationMiddleware(RequestDelegate next, ConfirmationCertificateValidationMiddlewareOptions options, ILogger<ConfirmationCertificateValidationMiddleware> logger)
    {
        _next = next;
        _options = options;
        _logger = logger;
    }

    public async Task InvokeAsync(HttpContext context)
    {
        var schemes = context.RequestServices.GetService<IAuthenticationSchemeProvider>();
        // With no bearer scheme registered there is nothing to check, so the request continues
        // unchanged.
        if (schemes == null || await schemes.GetSchemeAsync(_options.JwtBearerSchemeName) == null)
        {
            await _next(context);
            return;
        }

        var token = await context.AuthenticateAsync(_options.JwtBearerSchemeName);
        // A failed or anonymous authentication leaves Principal null, which counts as having no
        // cnf claim.
        var confirmation = token.Principal?.FindFirst("cnf")?.Value;
        if (confirmation != null && !await PresentsConfirmedCertificateAsync(context, confirmation))
        {
            _logger.LogError($"Certificate confirmation failed: {context.Request.Path}");
            // The challenge lets the bearer handler write its unauthorised response, and the next
            // delegate is not called.
            await context.ChallengeAsync(_options.JwtBearerSchemeName);
            return;
        }

        await _next(context);
    }

    private async Task<bool> PresentsConfirmedCertificateAsync(HttpContext context, string confirmation)
    {
        // The claim value is parsed as JSON, so a malformed value makes Parse throw out of
        // InvokeAsync.
        using var json = JsonDocument.Parse(confirmation);
        if (!json.RootElement.TryGetProperty("x5t#S256", out var thumbprint))
            return false;

        var certificateResult = await context.AuthenticateAsync(_options.CertificateSchemeName);
        var certificate = await context.Connection.GetClientCertificateAsync();
        // GetCertHash gives the raw SHA-256 digest, and its unpadded base64url text is the
        // x5t#S256 form. For example, a 32-byte hash becomes 43 characters.
        return certificateResult.Succeeded && certificate != null
            && WebEncoders.Base64UrlEncode(certificate.GetCertHash(HashAlgorithmName.SHA256)) == thumbprint.GetString();
    }
}
