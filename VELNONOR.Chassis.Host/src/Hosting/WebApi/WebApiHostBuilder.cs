/*
 * Extends BasicHostBuilder for ASP.NET Core web APIs. The constructor queues a host action that
 * turns the generic host into a web host using WebApiHostStartup. The web-specific setters store
 * middleware, CORS, filters, controller assemblies, validation, versioning, Swagger and
 * authentication settings in static members of WebApiHostStartup, not on this instance, so those
 * settings are shared by every builder in the process. The members marked new keep the base
 * behaviour but return IWebApiHostBuilder, so fluent chains keep the web-specific methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using FluentValidation.AspNetCore;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Versioning;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Swashbuckle.AspNetCore.SwaggerGen;
using VELNONOR.Chassis.Core.Configuration;
using VELNONOR.Chassis.Host.Contracts.Hosting;
using VELNONOR.Chassis.Host.Contracts.Hosting.WebApi;
using VELNONOR.Chassis.Host.Contracts.Monitoring;
using VELNONOR.Chassis.Host.Swagger;
using VELNONOR.Chassis.Host.Swagger.Extensions;
using VELNONOR.Chassis.Host.Versioning;

namespace VELNONOR.Chassis.Host.Hosting.WebApi;

public class WebApiHostBuilder : BasicHostBuilder, IWebApiHostBuilder
{
    /// <summary>
    /// Because it is queued in the constructor, this is always the first host action and runs
    /// before any action the caller adds later.
    /// </summary>
    [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
#pragma warning disable CS8603
    public WebApiHostBuilder(string[] args) : base(args)
        => AddBuilderConfigurations(builder => builder.ConfigureWebHostDefaults(webBuilder => webBuilder.UseStartup<WebApiHostStartup>()));
#pragma warning restore CS8603

    /// <summary>
    /// Hides rather than overrides the base method. Through an IBasicHostBuilder reference the base
    /// version runs, which updates the same list but returns the base interface.
    /// </summary>
    public new IWebApiHostBuilder AddBuilderConfigurations(Action<IHostBuilder> hostBuilderConfiguration)
    {
        base.AddBuilderConfigurations(hostBuilderConfiguration);

        return this;
    }

    public new IWebApiHostBuilder AddServices(Action<IServiceCollection> servicesAction)
    {
        base.AddServices(servicesAction);

        return this;
    }

    public new IWebApiHostBuilder AddServices(Action<IConfiguration, IServiceCollection> servicesAction)
    {
        base.AddServices(servicesAction);

        return this;
    }

    /// <summary>
    /// Makes the protected base setters public for web APIs. The parameterless form leaves the
    /// monitor options null.
    /// </summary>
    public new IWebApiHostBuilder SetMonitoring()
    {
        base.SetMonitoring();

        return this;
    }

    public new IWebApiHostBuilder SetMonitoring(Action<MonitorOptions> monitorOptions)
    {
        base.SetMonitoring(monitorOptions);

        return this;
    }

    public IWebApiHostBuilder UseMiddleware(Action<IApplicationBuilder> appBuilderAction)
    {
        WebApiHostStartup.AppConfigureActions.Add(appBuilderAction);

        return this;
    }

    public IWebApiHostBuilder AddConfigurations(IList<Type> configurations)
    {
        // Appends by building a new list, so repeated calls add up. A null argument makes Concat
        // throw.
        WebApiHostStartup.AppConfigurations = WebApiHostStartup.AppConfigurations.Concat(configurations).ToList();

        return this;
    }

    public IWebApiHostBuilder SetCorsPolicy(Action<CorsPolicyBuilder> corsPolicyBuilder)
    {
        // Replaces any earlier policy action, so only the last call takes effect.
        WebApiHostStartup.CorsPolicyBuilderAction = corsPolicyBuilder;

        return this;
    }

    public IWebApiHostBuilder AddFilters(params Type[] filters)
    {
        WebApiHostStartup.Filters = WebApiHostStartup.Filters.Concat(filters).ToList();

        return this;
    }

    public IWebApiHostBuilder SetControllersFromAssemblies(IList<Assembly> controllersAssemblies)
    {
        // Replaces the stored assemblies instead of appending to them.
        WebApiHostStartup.ControllersAssemblies = controllersAssemblies;

        return this;
    }

    public IWebApiHostBuilder SetFluentValidation(Action<FluentValidationAutoValidationConfiguration> fluentValidationAutoValidationConfiguration = null)
    {
        WebApiHostStartup.HasFluentValidation = true;
        // A null action is stored as given, and the flag is set either way.
        WebApiHostStartup.FluentValidationAutoValidationConfiguration = fluentValidationAutoValidationConfiguration;
        return this;
    }

    public IWebApiHostBuilder SetApiVersioning(Action<ApiVersioningOptions> apiVersioningOptions)
    {
        WebApiHostStartup.ApiVersioningOptionsAction = apiVersioningOptions;

        return this;
    }

    public IWebApiHostBuilder SetVersionedApiExplorer(Action<ApiExplorerOptions> apiExplorerOptions)
    {
        WebApiHostStartup.ApiExplorerOptionsAction = apiExplorerOptions;

        return this;
    }

    public IWebApiHostBuilder SetSwagger<T>()
        where T : class, IConfigureOptions<SwaggerGenOptions>
    {
        // Stores only the type. The constraint guarantees that it can configure SwaggerGenOptions.
        WebApiHostStartup.SwaggerGenOptionsType = typeof(T);

        return this;
    }

    public IWebApiHostBuilder SetAuthentication(Action<AuthenticationOptions> authOptions, Action<AuthenticationBuilder> authBuilder)
    {
        WebApiHostStartup.AuthenticationOptionsAction = authOptions;
        WebApiHostStartup.AuthenticationBuilderAction = authBuilder;

        return this;
    }

    public IWebApiHostBuilder SetAuthorization(Action<AuthorizationOptions> authorizationOptions)
    {
        WebApiHostStartup.AuthorizationOptionsAction = authorizationOptions;

        return this;
    }

    public IWebApiHostBuilder AddAuthorizationHandler<T>()
        where T : IAuthorizationHandler
    {
        // Adds without checking for duplicates, so registering the same handler twice stores its
        // type twice.
        WebApiHostStartup.AuthorizationHandlers.Add(typeof(T));

        return this;
    }

    /// <summary>
    /// Makes the same configuration call as the base implementation.
    /// </summary>
    protected override IConfigurationBuilder AddConfigurations(HostBuilderContext hostingContext, IConfigurationBuilder config) =>
        config.AddDefaultKubernetesConfigurations(hostingContext.HostingEnvironment);
}
