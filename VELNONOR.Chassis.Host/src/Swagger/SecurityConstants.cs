/*
 * Names the OAuth2 security scheme shared by its definition and its references.
 */
namespace VELNONOR.Chassis.Host.Swagger
{
    public class SecurityConstants
    {
        public const string AuthSchemeName = "OAuth2";
    }
}
