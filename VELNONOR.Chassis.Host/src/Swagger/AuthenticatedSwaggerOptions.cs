/*
 * Extends the default Swagger setup with an OAuth2 client-credentials security definition and an
 * operation filter that attaches it to operations. Configure builds the base version documents
 * first, then registers the scheme under SecurityConstants.AuthSchemeName, the same Id that
 * SecurityRequirementsOperationFilter references.
 */
using VELNONOR.Chassis.Host.Configurations;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace VELNONOR.Chassis.Host.Swagger
{
    public class AuthenticatedSwaggerOptions : DefaultSwaggerOptions
    {
        private readonly AppSecurity _appSecurity;
        private readonly Gatekeeper _gatekeeper;

        public AuthenticatedSwaggerOptions(IApiVersionDescriptionProvider provider,
            IOptions<WebApiInfo> appInfoConfig,
            IOptions<AppSecurity> appSecurityConfig,
            IOptions<Gatekeeper> gatekeeperConfig) : base(provider, appInfoConfig)
        {
            _appSecurity = appSecurityConfig.Value;
            _gatekeeper = gatekeeperConfig.Value;
        }

        public override void Configure(SwaggerGenOptions options)
        {
            base.Configure(options);
            AddAuthentication(options);
        }

        private void AddAuthentication(SwaggerGenOptions options)
        {
            // The token URL is the gatekeeper authority with /connect/token appended, and
            // System.Uri throws if the result is not a valid absolute URI. The scopes are read and
            // the audience followed by .write; for example, an audience of orders gives
            // orders.write. These must match the scope list in
            // SecurityRequirementsOperationFilter.
            var scheme = new OpenApiSecurityScheme
            {
                Type = SecuritySchemeType.OAuth2,
                Flows = new OpenApiOAuthFlows
                {
                    ClientCredentials = new OpenApiOAuthFlow
                    {
                        TokenUrl = new System.Uri($"{_gatekeeper.AuthorityEndPoint}/connect/token"),
                        Scopes = new System.Collections.Generic.Dictionary<string, string>
                            {
                                {"read", "Read access to protected resources"},
                                {$"{_appSecurity.Audience}.write", "Write access to protected resources"}
                            }
                    }
                }
            };
            options.AddSecurityDefinition(SecurityConstants.AuthSchemeName, scheme);

            options.OperationFilter<SecurityRequirementsOperationFilter>();
        }
    }
}
