/*
 * Stores the API versioning settings in a static action on WebApiHostStartup rather than in the
 * service collection, which is returned unchanged for chaining. A later call replaces the action.
 */
using VELNONOR.Chassis.Host.Hosting.WebApi;
using Microsoft.AspNetCore.Mvc.Versioning;
using Microsoft.AspNetCore.Mvc.Versioning.Conventions;
using Microsoft.Extensions.DependencyInjection;

namespace VELNONOR.Chassis.Host.Versioning.Extensions
{
    public static class ApiVersioningExtensions
    {
        public static IServiceCollection SetApiVersioningByNamespace(this IServiceCollection services)
        {
            WebApiHostStartup.ApiVersioningOptionsAction = (ApiVersioningOptions options) =>
            {
                options.ReportApiVersions = true;
                // Controllers take their API version from their namespace.
                options.Conventions.Add(new VersionByNamespaceConvention());
            };

            return services;
        }
    }
}
