/*
 * Makes a StructureMap container the host's service provider: a builder configuration creates the
 * factory and hands its container to the caller, and a hosted service is registered to dispose
 * that container.
 */
using System;
using VELNONOR.Chassis.Host.Contracts.Hosting;
using VELNONOR.Chassis.Host.StructureMap.HostedServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using StructureMap;

namespace VELNONOR.Chassis.Host.StructureMap.Extensions
{
    public static class StructureMapHostExtensions
    {
        public static T SetStructureMapContainer<T>(this T builder, Action<IContainer> configure) where T : IBasicHostBuilder
        {
            return (T) builder.AddBuilderConfigurations(c =>
            {
                var containerFactory = new StructureMapContainerFactory();
                // Runs before the host asks the factory to populate the container from the service
                // collection.
                configure(containerFactory.Container);

                c.UseServiceProviderFactory(containerFactory);
            }).AddServices(services => { services.AddHostedService<DisposeHostedService>(); });
        }
    }
}
