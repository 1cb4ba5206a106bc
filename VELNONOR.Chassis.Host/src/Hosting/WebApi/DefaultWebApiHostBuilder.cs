/*
 * Provides a preset web API setup on top of WebApiHostBuilder: FluentValidation, monitoring and a
 * service callback. That callback binds and validates the Gatekeeper and AppSecurity settings,
 * then sets up JWT authentication, the default authorization convention, namespace-based API
 * versioning and authenticated Swagger. Create returns the underlying builder, so callers can keep
 * adding settings before Build.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using VELNONOR.Chassis.Core.Configuration;
using VELNONOR.Chassis.Host.Authentication.Extensions;
using VELNONOR.Chassis.Host.Authorization.Extensions;
using VELNONOR.Chassis.Host.Configurations;
using VELNONOR.Chassis.Host.Configurations.Validator;
using VELNONOR.Chassis.Host.Contracts.Hosting.WebApi;
using VELNONOR.Chassis.Host.Swagger;
using VELNONOR.Chassis.Host.Swagger.Extensions;
using VELNONOR.Chassis.Host.Versioning.Extensions;
using Microsoft.Extensions.DependencyInjection;

namespace VELNONOR.Chassis.Host.Hosting.WebApi;

/// <summary>
/// Configure all default configurations to build a web API.
/// </summary>
public class DefaultWebApiHostBuilder : IDefaultWebHostBuilder
{
    private readonly string[] _args;
    /// <summary>
    /// Created on first use and then reused, so each call to Create adds another service callback
    /// to the same builder.
    /// </summary>
    private IWebApiHostBuilder Builder => _lazyBuilder ?? (_lazyBuilder = new WebApiHostBuilder(_args));
    private IWebApiHostBuilder _lazyBuilder = null;

    public DefaultWebApiHostBuilder(string[] args)
    {
        _args = args;
    }

    [SuppressMessage("ReSharper", "ObjectCreationAsStatement", Justification = "Possible remove this anti-pattern on the future")]
    public IWebApiHostBuilder Create()
        => Builder
            .SetFluentValidation()
            .SetMonitoring()
            .AddServices((configuration, services) =>
            {
                // Binding and validation run inside the service callback, which is during Build
                // after all configuration sources are loaded, not when Create is called.
                var rawGatekeeper = configuration.BindConfig<Gatekeeper>();
                new GatekeeperConfigValidator(rawGatekeeper)
                    .Validate();

                var rawAppSecurity = configuration.BindConfig<AppSecurity>();
                new AppSecurityConfigValidator(rawAppSecurity)
                    .Validate();

                services
                    .SetJwtAuthentication(rawGatekeeper.AuthorityEndPoint, rawAppSecurity.Audience)
                    .AddAuthorizationDefaultConvention()
                    .SetApiVersioningByNamespace()
                    .SetSwaggerVersioned<AuthenticatedSwaggerOptions>();
            });
}
