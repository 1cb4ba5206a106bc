/*
 * Sets up the default authorization convention. It adds a "read.policy" policy that demands
 * ReadOnlyRequirement and registers an IHttpContextAccessor singleton. It also appends
 * configuration and handler types to WebApiHostStartup's static lists.
 * AddAuthorizationHandlersByType later turns such a list of types into IAuthorizationHandler
 * singletons, so the handlers named here only run once that list is passed to it.
 */
using VELNONOR.Chassis.Host.Authorization.Handlers;
using VELNONOR.Chassis.Host.Authorization.Requirements;
using VELNONOR.Chassis.Host.Configurations;
using VELNONOR.Chassis.Host.Hosting.WebApi;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace VELNONOR.Chassis.Host.Authorization.Extensions;
public static class AuthorizationRegistrationExtensions
{
    public static IServiceCollection AddAuthorizationDefaultConvention(this IServiceCollection services)
    {
        services.AddAuthorization(options =>
        {
            options.AddPolicy("read.policy", builder =>
            {
                builder.AddRequirements(new ReadOnlyRequirement());
            });
        });

        WebApiHostStartup.AppConfigurations.Add(typeof(Gatekeeper));
        WebApiHostStartup.AppConfigurations.Add(typeof(AppSecurity));

        services.AddSingleton<Microsoft.AspNetCore.Http.IHttpContextAccessor, Microsoft.AspNetCore.Http.HttpContextAccessor>();
        // These lines only record the types. Nothing is registered in the container until the list
        // reaches AddAuthorizationHandlersByType.
        WebApiHostStartup.AuthorizationHandlers.Add(typeof(ReadOnlyAuthorizationHandler));
        WebApiHostStartup.AuthorizationHandlers.Add(typeof(ReadAuthorizationHandler));
        WebApiHostStartup.AuthorizationHandlers.Add(typeof(WriteAuthorizationHandler));




        return services;
    }

    public static IServiceCollection AddAuthorizationHandlersByType(this IServiceCollection services, IList<Type> authorizationHandlers)
    {
        foreach (var authorizationHandler in authorizationHandlers)
        {
            // Each call adds its own singleton descriptor, so a type listed twice is registered
            // twice and runs twice per evaluation.
            services.AddSingleton(typeof(IAuthorizationHandler), authorizationHandler);
        }
        return services;
    }
}
