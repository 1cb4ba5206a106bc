/*
 * A chainable host builder contract: each configuration method returns the builder, and Build ends
 * the chain with a runnable, disposable IChassisHost.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;

namespace VELNONOR.Chassis.Host.Contracts.Hosting
{
    public interface IBasicHostBuilder
    {
        IBasicHostBuilder AddBuilderConfigurations(Action<IHostBuilder> hostBuilderConfiguration);
        IBasicHostBuilder SetWindowsService();
        /// <summary>
        /// This overload's callback also receives the IConfiguration, for registrations that depend
        /// on settings.
        /// </summary>
        IBasicHostBuilder AddServices(Action<IConfiguration, IServiceCollection> serviceCollectionConfiguration);
        IBasicHostBuilder AddServices(Action<IServiceCollection> serviceCollectionConfiguration);
        IChassisHost Build();
    }
}
