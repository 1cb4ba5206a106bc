/*
 * Extends the basic host builder with web API settings for monitoring, middleware, controllers,
 * validation, versioning, authentication, authorization and CORS. Every method returns
 * IWebApiHostBuilder, so a chain started here keeps these web API methods instead of falling back
 * to the basic interface.
 */
using VELNONOR.Chassis.Host.Contracts.Monitoring;
using FluentValidation.AspNetCore;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Versioning;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace VELNONOR.Chassis.Host.Contracts.Hosting.WebApi
{
    public interface IWebApiHostBuilder : IBasicHostBuilder
    {
        /// <summary>
        /// Redeclared with new so that a call through this interface returns IWebApiHostBuilder and
        /// the chain stays on the web API type.
        /// </summary>
        new IWebApiHostBuilder AddBuilderConfigurations(Action<Microsoft.Extensions.Hosting.IHostBuilder> hostBuilderConfiguration);
        /// <summary>
        /// These overloads hide the base AddServices with a narrower return type, and a call
        /// through an IBasicHostBuilder reference binds to the base members instead.
        /// </summary>
        IWebApiHostBuilder AddServices(Action<Microsoft.Extensions.Configuration.IConfiguration, Microsoft.Extensions.DependencyInjection.IServiceCollection> services);
        IWebApiHostBuilder AddServices(Action<Microsoft.Extensions.DependencyInjection.IServiceCollection> services);
        IWebApiHostBuilder SetMonitoring();
        IWebApiHostBuilder SetMonitoring(Action<MonitorOptions> monitorOptions);
        IWebApiHostBuilder UseMiddleware(Action<IApplicationBuilder> appBuilderAction);
        IWebApiHostBuilder AddConfigurations(IList<Type> configurations);
        /// <summary>
        /// Filter types come as params, so a caller can pass several inline or none.
        /// </summary>
        IWebApiHostBuilder AddFilters(params Type[] filters);
        IWebApiHostBuilder SetControllersFromAssemblies(IList<Assembly> controllersAssemblies);
        IWebApiHostBuilder SetFluentValidation(Action<FluentValidationAutoValidationConfiguration> fluentValidationAutoValidationConfiguration = null);
        IWebApiHostBuilder SetApiVersioning(Action<ApiVersioningOptions> apiVersioningOptions);
        IWebApiHostBuilder SetVersionedApiExplorer(Action<ApiExplorerOptions> apiExplorerOptions);
        IWebApiHostBuilder SetAuthentication(Action<AuthenticationOptions> authOptions, Action<AuthenticationBuilder> authBuilder);
        IWebApiHostBuilder SetAuthorization(Action<AuthorizationOptions> configureOptions);
        IWebApiHostBuilder AddAuthorizationHandler<T>() where T : IAuthorizationHandler;
        IWebApiHostBuilder SetCorsPolicy(Action<CorsPolicyBuilder> corsPolicyBuilder);
    }
}
