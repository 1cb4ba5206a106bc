/*
 * Scheme names the middleware authenticates with; each must match the name of a registered scheme.
 */
namespace VELNONOR.Chassis.Host.Authentication;

public class ConfirmationCertificateValidationMiddlewareOptions
{
    public string CertificateSchemeName { get; set; } = "Certificate";
    public string JwtBearerSchemeName { get; set; } = "token";
}
