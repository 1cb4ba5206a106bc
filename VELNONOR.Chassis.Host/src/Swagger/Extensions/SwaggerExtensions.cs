using VELNONOR.Chassis.Host.Hosting.WebApi;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace VELNONOR.Chassis.Host.Swagger.Extensions
{
    public static class SwaggerExtensions
    {
        public static IServiceCollection SetSwaggerVersioned<T>(this IServiceCollection services)
            where T : class, IConfigureOptions<SwaggerGenOptions>
        {
            // Like the versioning action, this only stores options for WebApiHostStartup to apply
            // later.
            WebApiHostStartup.ApiExplorerOptionsAction = (ApiExplorerOptions options) =>
            {
                // Add the versioned API explorer, which also adds IApiVersionDescriptionProvider service
                options.GroupNameFormat = "'v'VVV";

                // Note: this option is only necessary when versioning by url segment.
                // The SubstitutionFormat can also be used to control the format of the API version in the route template.
                options.SubstituteApiVersionInUrl = true;
            };

            // The startup registers T as the Swagger options configurer, for example
            // AuthenticatedSwaggerOptions.
            WebApiHostStartup.SwaggerGenOptionsType = typeof(T);

            return services;
        }
    }
}
