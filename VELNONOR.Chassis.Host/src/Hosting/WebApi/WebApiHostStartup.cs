/*
 * A startup class for web API hosts, driven by static settings that must be filled before the host
 * uses it: option callbacks, types to register, and lists of filters, handlers, assemblies and
 * middleware. ConfigureServices first validates the WebApiInfo section. It then registers
 * configuration and MVC with the exception filter, and adds each optional feature only when its
 * setting is present. Configure builds the pipeline in a fixed order, and exposes Swagger only in
 * Development or Staging. Because the settings are static, every instance in the process shares
 * them.
 */
namespace VELNONOR.Chassis.Host.Hosting.WebApi;

using Configurations;
using Configurations.Validator;
using Core.Configuration;
using Exceptions.Filters;
using FluentValidation;
using FluentValidation.AspNetCore;
using Authentication;
using Authorization.Extensions;
using Controllers.Extensions;
using Validation.Filters;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Versioning;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Logging;
using Swashbuckle.AspNetCore.Swagger;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using System.Reflection;

public class WebApiHostStartup
{
    /// <summary>
    /// Each callback is null until it is set, and a null callback skips its feature.
    /// </summary>
    internal static Action<ApiVersioningOptions>? ApiVersioningOptionsAction { get; set; }
    internal static Action<ApiExplorerOptions>? ApiExplorerOptionsAction { get; set; }
    internal static Action<AuthenticationOptions>? AuthenticationOptionsAction { get; set; }
    internal static Action<AuthenticationBuilder>? AuthenticationBuilderAction { get; set; }
    internal static Action<AuthorizationOptions>? AuthorizationOptionsAction { get; set; }
    internal static Action<CorsPolicyBuilder>? CorsPolicyBuilderAction { get; set; }
    internal static Type? SwaggerGenOptionsType { get; set; }

    internal static List<System.Action<IApplicationBuilder>> AppConfigureActions { get; } = new();

    /// <summary>
    /// Authentication needs both callbacks; with only one of them set, it is neither registered nor
    /// added to the pipeline.
    /// </summary>
    private static bool HasAuthentication { get => AuthenticationOptionsAction != null && AuthenticationBuilderAction != null; }

    internal static IList<Type> AuthorizationHandlers { get; } = new List<Type>();
    /// <summary>
    /// Authorization is on when handlers are listed or an options callback is given, and either one
    /// makes every controller endpoint require authorization.
    /// </summary>
    private static bool HasAuthorization { get => AuthorizationHandlers.Any() || AuthorizationOptionsAction != null; }

    /// <summary>
    /// Types bound from configuration in AddConfigurations; WebApiInfo is appended there, so
    /// callers need not list it.
    /// </summary>
    internal static List<Type> AppConfigurations { get; set; } = new();

    internal static IList<Assembly>? ControllersAssemblies { get; set; }

    /// <summary>
    /// Extra MVC filter types, added after the exception filter and the validation filter.
    /// </summary>
    internal static IList<Type> Filters { get; set; } = new List<Type>();

    internal static Action<FluentValidationAutoValidationConfiguration>? FluentValidationAutoValidationConfiguration { get; set; }

    /// <summary>
    /// Turns on validator scanning of the entry assembly, automatic validation and
    /// ValidationFilter.
    /// </summary>
    internal static bool HasFluentValidation { get; set; } = false;

    /// <summary>
    /// RequireAuthorization below applies only to controller endpoints, not to this route.
    /// </summary>
    private const string HealthCheckEndpoint = "api/health";

    public IConfiguration Configuration { get; }
    /// <summary>
    /// This is set at the start of ConfigureServices, and the helper methods read it, so they must
    /// not run before then.
    /// </summary>
    private IServiceCollection _services = default!;

    public WebApiHostStartup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public void ConfigureServices(IServiceCollection services)
    {
        _services = services;
        var appInfoConfig = Configuration.BindConfig<WebApiInfo>();
        // Validation runs before anything is registered, so a blank WebApiInfo field stops startup
        // with ArgumentNullException.
        new WebApiInfoConfigValidator(appInfoConfig).Validate();

        AddConfigurations();
        services.AddLogging();
        // ControllersAssemblies may be null; the entry assembly is added either way.
        services.AddControllers(ControllersAssemblies, CreateMvcOptions());
        AddFluentValidationIfNeeded();
        AddApiVersioningIfNeeded();
        // The versioned explorer supplies IApiVersionDescriptionProvider, which the Swagger UI in
        // Configure reads.
        AddApiExplorerIfNeeded();
        AddAuthenticationIfNeeded();
        AddAuthorizationIfNeeded();
        AddCorsIfNeeded();
        AddSwaggerIfNeeded();

        services.AddHealthChecks();
    }

    private void AddCorsIfNeeded()
    {
        if (CorsPolicyBuilderAction == null)
            return;

        // The callback shapes the default policy, which UseCors in Configure applies without a
        // policy name.
        _services.AddCors(o => o.AddDefaultPolicy(CorsPolicyBuilderAction));
    }

    private void AddConfigurations()
    {
        AppConfigurations.Add(typeof(WebApiInfo));
        AppConfigurations.ForEach(configuration => _services.AddConfigurationByType(Configuration, configuration));
    }

    private static Action<MvcOptions> CreateMvcOptions()
    {
        return options =>
        {
            // The exception filter is always added, ahead of the optional validation filter and
            // the types in Filters.
            options.Filters.Add<HttpResponseExceptionFilter>();

            if (HasFluentValidation)
            {
                options.Filters.Add<ValidationFilter>();
            }

            foreach (var filter in Filters)
            {
                options.Filters.Add(filter);
            }
        };
    }

    private void AddFluentValidationIfNeeded()
    {
        if (!HasFluentValidation) return;

        // Validators are scanned only from the entry assembly, not from ControllersAssemblies.
        _services.AddValidatorsFromAssembly(Assembly.GetEntryAssembly());
        _services.AddFluentValidationAutoValidation(FluentValidationAutoValidationConfiguration);
        _services.Configure<ApiBehaviorOptions>(options =>
        {
            // With this off, invalid model state reaches the action and its filters instead of
            // getting ApiController's automatic 400 response.
            options.SuppressModelStateInvalidFilter = true;
        });
    }

    private void AddSwaggerIfNeeded()
    {
        if (SwaggerGenOptionsType == null) return;

        // The given type configures SwaggerGenOptions through the options system, and is resolved
        // as transient when those options are built.
        _services.AddTransient(typeof(IConfigureOptions<SwaggerGenOptions>), SwaggerGenOptionsType);
        _services.AddSwaggerGen();
    }

    private void AddAuthorizationIfNeeded()
    {
        if (!HasAuthorization) return;

        if (AuthorizationHandlers.Any()) 
        {
            _services.AddAuthorizationHandlersByType(AuthorizationHandlers);
        }

        if (AuthorizationOptionsAction != null)
        {
            _services.AddAuthorization(AuthorizationOptionsAction);
        }
    }

    private void AddAuthenticationIfNeeded()
    {
        // Both callbacks are non-null here, so the null-forgiving operators hold; the builder
        // callback adds the schemes.
        if (HasAuthentication)
            AuthenticationBuilderAction!(_services.AddAuthentication(AuthenticationOptionsAction!));
    }

    private void AddApiExplorerIfNeeded()
    {
        if (ApiExplorerOptionsAction != null)
        {
            _services.AddVersionedApiExplorer(ApiExplorerOptionsAction);
        }
    }

    private void AddApiVersioningIfNeeded()
    {
        if (ApiVersioningOptionsAction != null)
        {
            _services.AddApiVersioning(ApiVersioningOptionsAction);
        }
    }

    public void Configure(
        IApplicationBuilder app,
        IWebHostEnvironment env)
    {
        if (env.IsDevelopment())
        {
            // This lets identity model errors include personal details, and it is process-wide, so
            // it is limited to Development.
            IdentityModelEventSource.ShowPII = true;
            app.UseDeveloperExceptionPage();
        }

        // Forwarded headers come first, so the redirection sees the scheme the proxy received.
        app.UseForwardedHeaders(new ForwardedHeadersOptions
        {
            ForwardedHeaders = ForwardedHeaders.XForwardedFor | ForwardedHeaders.XForwardedProto
        });

        app.UseHttpsRedirection();

        // UseRouting selects the endpoint that UseEndpoints later runs, and the CORS and
        // authorization middleware between them read its metadata.
        app.UseRouting();

        // Custom middleware runs after routing and before CORS and sign-in, so it sees the
        // selected endpoint and the forwarded scheme and client address.
        AppConfigureActions.ForEach(configure => configure(app));

        // The default policy set in AddCorsIfNeeded is applied after routing and before
        // authentication.
        if (CorsPolicyBuilderAction != null)
        {
            app.UseCors();
        }

        if (HasAuthentication)
        {
            app.UseAuthentication();
        }

        // The confirmation-certificate middleware always runs, after authentication and before
        // authorization, with fixed scheme names.
        app.UseMiddleware<ConfirmationCertificateValidationMiddleware>(
            new ConfirmationCertificateValidationMiddlewareOptions
            {
                CertificateSchemeName = "Certificate",
                JwtBearerSchemeName = "token"
            });

        if (HasAuthorization)
        {
            app.UseAuthorization();
        }

        app.UseEndpoints(endpoints =>
        {
            endpoints.MapHealthChecks(HealthCheckEndpoint);
            var controllerEndpoints = endpoints.MapControllers();

            if (HasAuthorization)
            {
                // With no policy given, RequireAuthorization applies the default policy to each
                // controller endpoint.
                controllerEndpoints.RequireAuthorization();
            }
        });

        // Swagger needs both SwaggerGenOptionsType and a Development or Staging environment.
        if (SwaggerGenOptionsType != null && (env.IsDevelopment() || env.IsStaging()))
        {
            app.UseSwagger();
            app.UseSwaggerUI(options =>
            {
                // GetRequiredService throws if nothing registered IApiVersionDescriptionProvider,
                // e.g. when ApiExplorerOptionsAction is unset and no other code adds it. Each
                // group gets one entry; group v1 gives /swagger/v1/swagger.json with the label V1.
                foreach (var description in app.ApplicationServices.GetRequiredService<IApiVersionDescriptionProvider>().ApiVersionDescriptions)
                {
                    options.SwaggerEndpoint(
                        $"/swagger/{description.GroupName}/swagger.json",
                        description.GroupName.ToUpperInvariant());
                }
            });
        }
    }
}
