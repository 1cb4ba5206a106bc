/*
 * Gives every operation a single security requirement that references the OAuth2 scheme by Id and
 * asks for the read and audience .write scopes.
 */
using System.Collections.Generic;
using VELNONOR.Chassis.Host.Configurations;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace VELNONOR.Chassis.Host.Swagger
{
    // Exposes the security requirements for our API using the OAuth2 scheme.
    public class SecurityRequirementsOperationFilter : IOperationFilter
    {
        private readonly AppSecurity _appSecurity;

        public SecurityRequirementsOperationFilter(IOptions<AppSecurity> appSecurityConfigOptions)
        {
            _appSecurity = appSecurityConfigOptions.Value;
        }

        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            // Only the reference is set here; the scheme's flows come from the definition that
            // AuthenticatedSwaggerOptions registers under the same name.
            var oAuthScheme = new OpenApiSecurityScheme
            {
                Reference = new OpenApiReference
                {
                    Type = ReferenceType.SecurityScheme,
                    Id = SecurityConstants.AuthSchemeName
                }
            };

            var oAuthScopes = new List<string>()
            {
                "read",
                _appSecurity.Audience + ".write"
            };

            // Assigning a new list replaces any requirements already on the operation.
            operation.Security = new List<OpenApiSecurityRequirement>
            {
                new OpenApiSecurityRequirement { [oAuthScheme] = oAuthScopes }
            };
        }
    }
}
