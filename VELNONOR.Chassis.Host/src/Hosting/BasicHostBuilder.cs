/*
 * Collects host setup from fluent calls and applies it only when Build is called, producing an
 * IChassisHost that wraps the built generic host. Build creates the default builder and registers
 * the configuration and service callbacks. It applies UseWindowsService if requested, then runs
 * the caller's IHostBuilder actions in the order they were added. The service callback adds
 * logging, optional monitoring, a hosted service that logs the environment name and a termination
 * trigger, all before the caller's own registrations. In Windows-service mode a machine-level
 * environment name is first copied into the process.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using VELNONOR.Chassis.Core.Configuration;
using VELNONOR.Chassis.Host.Contracts.Hosting;
using VELNONOR.Chassis.Host.Contracts.Monitoring;
using VELNONOR.Chassis.Host.Contracts.Termination;
using VELNONOR.Chassis.Host.Monitoring.Extensions;
using VELNONOR.Chassis.Host.Termination;

namespace VELNONOR.Chassis.Host.Hosting;

public class BasicHostBuilder : IBasicHostBuilder
{
    private readonly string[] _args;

    /// <summary>
    /// Raw IHostBuilder actions, run in insertion order after every built-in step of Build, so they
    /// can change any host setting made earlier.
    /// </summary>
    private readonly List<Action<IHostBuilder>> _hostBuilderConfigurations = new();
    /// <summary>
    /// Service callbacks, run in insertion order inside ConfigureServices after the built-in
    /// registrations, so a later registration of the same service type is the one resolved by
    /// default.
    /// </summary>
    private readonly List<Action<IConfiguration, IServiceCollection>> _serviceCollectionConfigurations = new();
    private bool _useWindowsService = false;
    private bool _useMonitoring = false;
    private Action<MonitorOptions> _monitorOptions = null;


    /// <summary>
    /// The default builder is created on first access only, so constructing this class and calling
    /// the setters does no host work until Build reads this property.
    /// </summary>
    protected IHostBuilder NativeBuilder => _lazyNativeBuilder ?? (_lazyNativeBuilder = Microsoft.Extensions.Hosting.Host.CreateDefaultBuilder(_args));
    private IHostBuilder _lazyNativeBuilder = null;

    public BasicHostBuilder(string[] args)
    {
        _args = args;
    }

    public IBasicHostBuilder AddBuilderConfigurations(Action<IHostBuilder> hostBuilderConfiguration)
    {
        _hostBuilderConfigurations.Add(hostBuilderConfiguration);

        return this;
    }

    public IBasicHostBuilder SetWindowsService()
    {
        _useWindowsService = true;

        return this;
    }

    protected IBasicHostBuilder SetMonitoring()
    {
        _useMonitoring = true;

        return this;
    }

    /// <summary>
    /// Configures customer specific monitoring.
    /// </summary>
    /// <param name="monitorOptions">Sets FeatureFlag for monitoring and extendes the configuration.</param>
    protected IBasicHostBuilder SetMonitoring(Action<MonitorOptions> monitorOptions)
    {
        _useMonitoring = true;
        _monitorOptions = monitorOptions;

        return this;
    }

    public IBasicHostBuilder AddServices(Action<IConfiguration, IServiceCollection> serviceCollectionConfiguration)
    {
        _serviceCollectionConfigurations.Add(serviceCollectionConfiguration);

        return this;
    }

    public IBasicHostBuilder AddServices(Action<IServiceCollection> serviceCollectionConfiguration)
    {
        // Wraps the single-argument form and ignores the configuration, so both overloads share
        // one list and keep their relative order.
        AddServices((_, svc) => serviceCollectionConfiguration(svc));

        return this;
    }

    protected virtual IConfigurationBuilder AddConfigurations(HostBuilderContext hostingContext, IConfigurationBuilder config) =>
        config.AddDefaultKubernetesConfigurations(hostingContext.HostingEnvironment);

    public IChassisHost Build()
    {
        IConfiguration configuration = null;

        // Must run before builder.Build(), because the host reads environment variables into its
        // configuration during that call.
        if (_useWindowsService)
            OverrideDotNetEnvironmentUserByMachineValue();

        var builder = NativeBuilder
            .ConfigureAppConfiguration((hostingContext, configBuilder) =>
            {
                AddConfigurations(hostingContext, configBuilder);
            })
            .ConfigureServices((hostContext, services) =>
            {
                // The host runs all app configuration callbacks before services, so this holds
                // every configuration source added to the builder.
                configuration = hostContext.Configuration;

                services.AddLogging();

                // With the parameterless SetMonitoring, _monitorOptions is still null here and is
                // passed on as null.
                if (_useMonitoring)
                    services.AddMonitoring(configuration, _monitorOptions);

                services.AddHostedService<BootHostedService>();
                services.AddSingleton<IHostTerminationTrigger, HostTerminationTrigger>();
                _serviceCollectionConfigurations.ForEach(config => config(configuration, services));
            });

        if (_useWindowsService)
            builder.UseWindowsService();

        // In WebApiHostBuilder, the constructor adds the first of these actions, which registers
        // the web-host startup.
        _hostBuilderConfigurations.ForEach(config => config(builder));

        var nativeHost = builder.Build();
        return new ChassisHost(nativeHost);
    }

    /// <summary>
    /// Reads the variable from machine scope only and copies it into both environment-name
    /// variables of this process. For example, a machine value of Staging sets both
    /// DOTNET_ENVIRONMENT and ASPNETCORE_ENVIRONMENT to Staging, while a missing or whitespace
    /// value leaves both unchanged.
    /// </summary>
    private void OverrideDotNetEnvironmentUserByMachineValue()
    {
        var envCustomDefined = Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT_OVERRIDE_USER_BY_MACHINE", EnvironmentVariableTarget.Machine);

        if (!string.IsNullOrWhiteSpace(envCustomDefined))
        {
            Environment.SetEnvironmentVariable("DOTNET_ENVIRONMENT", envCustomDefined);
            Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", envCustomDefined);
        }
    }
}

/// <summary>
/// Logs the environment name once at startup and completes immediately, so it does not keep running
/// alongside the host.
/// </summary>
internal class BootHostedService : BackgroundService
{
    private readonly ILogger _logger;

    public BootHostedService(ILogger<BootHostedService> logger)
    {
        _logger = logger;
    }

    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // Prefers DOTNET_ENVIRONMENT and falls back to ASPNETCORE_ENVIRONMENT only when the first
        // is null or whitespace. If both are unset, the log shows empty quotes.
        var environment = string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT"))
            ? Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT")
            : Environment.GetEnvironmentVariable("DOTNET_ENVIRONMENT");

        _logger.LogInformation($"Current environment: '{environment}'");

        return Task.CompletedTask;
    }
}
