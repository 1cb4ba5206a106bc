using Microsoft.AspNetCore.Authentication.Certificate;
using Microsoft.Extensions.DependencyInjection;
using VELNONOR.Chassis.Host.Hosting.WebApi;

namespace VELNONOR.Chassis.Host.Authentication.Extensions;

public static class AuthenticationExtensions
{
    /// <summary>
    /// Like the versioning and Swagger helpers, this only stores the actions for WebApiHostStartup:
    /// bearer tokens of the authority for the audience under "token", client certificates under
    /// "Certificate".
    /// </summary>
    public static IServiceCollection SetJwtAuthentication(this IServiceCollection services, string authority, string audience)
    {
        WebApiHostStartup.AuthenticationOptionsAction = options => options.DefaultScheme = "token";
        WebApiHostStartup.AuthenticationBuilderAction = builder => builder
            .AddJwtBearer("token", options =>
            {
                options.Authority = authority;
                options.Audience = audience;
            })
            .AddCertificate("Certificate");

        return services;
    }
}
