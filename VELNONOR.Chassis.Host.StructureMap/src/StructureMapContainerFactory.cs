using System;
using Microsoft.Extensions.DependencyInjection;
using StructureMap;

namespace VELNONOR.Chassis.Host.StructureMap
{
    /// <summary>
    /// Hosts the container that the host builder populates from the service collection and asks for
    /// its service provider.
    /// </summary>
    public class StructureMapContainerFactory : IServiceProviderFactory<IContainer>, IDisposable
    {
        private Container _container;
        /// <summary>
        /// Created lazily on first access, so configure callbacks and Populate share one container
        /// instance.
        /// </summary>
        public IContainer Container => _container ?? (_container = new Container());


        public IContainer CreateBuilder(IServiceCollection services)
        {
            // Kestrel on .NET 8+ takes an optional TimeProvider that StructureMap cannot leave out;
            // a TimeProvider in the services still wins, being populated after this one.
            Container.Configure(c => c.For<TimeProvider>().Use(TimeProvider.System));
            global::StructureMap.ContainerExtensions.Populate(Container, services);

            return this.Container;
        }

        public IServiceProvider CreateServiceProvider(IContainer container)
        {
            // Resolves the provider from the container itself, so every service is served by the
            // container.
            return container.GetInstance<IServiceProvider>();
        }

        public void Dispose()
        {
            Container.Dispose();
        }
    }
}
