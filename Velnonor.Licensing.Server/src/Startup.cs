/*
 * Builds the server's dependency graph and request pipeline. ConfigureServices registers gRPC, a
 * single AutoMapper mapper, the licensing database context, the managers, cache, monitors and
 * clients, and two hosted services. Configure maps the two gRPC services onto endpoint routing.
 * Several registrations expose one singleton under a second interface by resolving the first
 * interface and casting, so both share one instance and its state. Sentinel access is composed
 * here: a HASP wrapper and a configuration manager feed one read-only license manager, which is
 * loaded with a vendor code for each VendorCodeType value.
 */
using Velnonor.Licensing.Core.RealtimeCache;
using Velnonor.Licensing.InTouchUtilities;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Persistence.Repositories;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Managers;
using ISentinelConfigurationManager = Velnonor.Licensing.Sentinel.Managers.ISentinelConfigurationManager;
using SentinelConfigurationManager = Velnonor.Licensing.Sentinel.Managers.SentinelConfigurationManager;
using ReadonlyLicenseManager = Velnonor.Licensing.Sentinel.Managers.ReadonlyLicenseManager;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using AutoMapper;
using Velnonor.Licensing.Persistence;
using Velnonor.Licensing.Server.Clients;
using Velnonor.Licensing.Server.Factories;
using Velnonor.Licensing.Server.Logic;
using Velnonor.Licensing.Server.MapperProfiles;
using Velnonor.Licensing.Server.Services;
using System;
using Velnonor.Licensing.ExperimentalFeatures;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Server.Monitors;
using Microsoft.Extensions.Configuration;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Server.Managers;
using Velnonor.Licensing.Server.Managers.HeartBeat;
using Velnonor.Licensing.Service.Library.Interfaces;

namespace Velnonor.Licensing.Server
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            _configuration = configuration;
        }
        private readonly IConfiguration _configuration;

        public void ConfigureServices(IServiceCollection services)
        {
            // Add services
            services.AddGrpc();

            // Add mapper
            services.AddSingleton(s =>
            {
                // Both profiles go into one configuration, so the single mapper handles both the
                // gRPC and the service mappings.
                var mapperConfiguration = new MapperConfiguration(mc =>
                {
                    mc.AddProfile(new GrpcProfile());
                    mc.AddProfile(new ServiceProfile());
                });

                // Runs when the mapper is first resolved rather than at registration, and throws
                // if either profile leaves a destination member unmapped.
                mapperConfiguration.AssertConfigurationIsValid();

                return mapperConfiguration.CreateMapper();
            });

            // Add Database context
            services.AddLicensingContext();

            // Add singletons
            services.AddSingleton<IRepositoryFactory, RepositoryFactory>();
            services.AddSingleton<IExperimentalFeature, ExperimentalFeature>();
            services.AddSingleton<IRealTimeCache, RealTimeCache>();
            // Casting the resolved IRealTimeCache makes publishers write into the same cache
            // instance that readers see; a separate RealTimeCache registration would create a
            // second cache.
            services.AddSingleton<IRealTimeCachePublisher>( sp => (RealTimeCache) sp.GetRequiredService<IRealTimeCache>() );
            services.AddSingleton<IApiCallClient, ApiCallClient>();
            services.AddSingleton<ILogInManager, LogInManager>();
            services.AddSingleton<ILicensingServerClientManager, LicensingClientManager>();
            services.AddSingleton<ILicensingUpdateManager, LicensingUpdateManager>();
            services.AddSingleton<ISystemTime, SystemTime>();
            services.AddSingleton<IAppManagerClientMonitor, AppManagerClientMonitor>();
            // Same pattern: the publisher interface resolves to the one AppManagerClientMonitor
            // singleton.
            services.AddSingleton<IAppManagerClientPublisher, AppManagerClientMonitor>( sp => (AppManagerClientMonitor) sp.GetRequiredService<IAppManagerClientMonitor>() );
            services.AddSingleton<IHeartBeatManager, HeartBeatManager>();
            services.AddSingleton<IHeartBeatOutdatedAction, LicensingClientHeartBeatOutdatedAction>();
            // Two implementations of one interface: resolving
            // IEnumerable<IHeartBeatOutdatedAction> yields both in registration order, while
            // resolving a single one returns UiClientHeartBeatOutdatedAction, the last registered.
            services.AddSingleton<IHeartBeatOutdatedAction, UiClientHeartBeatOutdatedAction>();

            // Registered as transient, but the read-only license manager below captures one
            // instance of each when it is created, so those instances live as long as that
            // singleton.
            services.AddTransient<IHasp, HaspWrapper>();
            services.AddTransient<ISentinelConfigurationManager, SentinelConfigurationManager>();
            services.AddSingleton<IReadonlyLicenseManager>( sp =>
            {
                var vendorCodeManager = new ReadonlyLicenseManager(
                    sp.GetRequiredService<ISentinelConfigurationManager>(), 
                    sp.GetRequiredService<IHasp>()
                );

                // Iterates every enum value, so a new VendorCodeType member is added
                // automatically, provided VendorCodesMapper returns an id and a code for it.
                foreach (VendorCodeType vcType in Enum.GetValues(typeof(VendorCodeType))) {
                    var vendorCodeId = VendorCodesMapper.GetVendorCodeId(vcType);
                    var vendorCode = VendorCodesMapper.GetVendorCode(vcType);

                    vendorCodeManager.AddVendorCode(vendorCodeId, vendorCode);
                }

                return vendorCodeManager;
            });
            services.AddSingleton<ILogicLicenseManager, LogicLicenseManager>();
            services.AddSingleton<IServerToAppFactory, ServerToAppFactory>();

            services.AddSingleton<GrpcChannelManager>();

            // Add Licensing components
            services.AddSingleton<ILicensingManager>((_) => LicensingManager.GetInstance());

            services.AddTransient<ILicensingServerToAppClient, LicensingServerToAppClient>();
            // Transient under two interfaces, so each resolve of either interface creates a new,
            // separate LicensingServerToAppClient.
            services.AddTransient<ILicensingManagerUi, LicensingServerToAppClient>();

            // Hosted services
            services.AddHostedService<LicensesMonitor>();
            // Hosted services start in registration order, so LicensesMonitor starts before
            // AutoUpdateService.
            services.AddHostedService<AutoUpdateService>();
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            // The detailed exception page is added only in the Development environment.
            if (env.IsDevelopment()) {
                app.UseDeveloperExceptionPage();
            }

            // UseRouting must come before UseEndpoints so that requests are matched to the gRPC
            // endpoints mapped below.
            app.UseRouting();

            app.UseEndpoints(endpoints => {
                endpoints.MapGrpcService<LicensingService>();
                endpoints.MapGrpcService<LicensingUiService>();
            });
        }
    }
}
