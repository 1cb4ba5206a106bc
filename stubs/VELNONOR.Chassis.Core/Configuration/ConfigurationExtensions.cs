// Stand-in for the maker's VELNONOR.Chassis.Core library (not served): the configuration helpers the
// chassis host calls. A settings class binds from the section named after the class.
using System;
using System.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace VELNONOR.Chassis.Core.Configuration
{
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// Adds the configuration a pod gets mounted as files (ConfigMaps and Secrets in the content
        /// root's "config" folder, one file per key, "__" between sections) on top of the host's
        /// defaults; the folder is optional.
        /// </summary>
        public static IConfigurationBuilder AddDefaultKubernetesConfigurations(this IConfigurationBuilder builder, IHostEnvironment environment)
        {
            return builder.AddKeyPerFile(Path.Combine(environment.ContentRootPath, "config"), optional: true, reloadOnChange: true);
        }

        public static T BindConfig<T>(this IConfiguration configuration) where T : class, new()
        {
            return configuration.GetSection(typeof(T).Name).Get<T>() ?? new T();
        }

        public static IServiceCollection AddConfigurationOfT<T>(this IServiceCollection services, IConfiguration configuration) where T : class
        {
            return services.Configure<T>(configuration.GetSection(typeof(T).Name));
        }

        public static IServiceCollection AddConfigurationByType(this IServiceCollection services, IConfiguration configuration, Type type)
        {
            return (IServiceCollection)typeof(ConfigurationExtensions).GetMethod(nameof(AddConfigurationOfT))
                .MakeGenericMethod(type)
                .Invoke(null, new object[] { services, configuration });
        }
    }
}
