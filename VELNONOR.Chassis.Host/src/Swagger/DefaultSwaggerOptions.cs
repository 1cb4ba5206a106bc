/*
 * Configures Swagger generation with one document per API version reported by the version
 * description provider, each titled and described from WebApiInfo, and adds the
 * SwaggerDefaultValues operation filter. Configure is virtual so that AuthenticatedSwaggerOptions
 * can add security on top of this setup.
 */
using VELNONOR.Chassis.Host.Configurations;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace VELNONOR.Chassis.Host.Swagger
{
    public class DefaultSwaggerOptions : IConfigureOptions<SwaggerGenOptions>
    {
        private readonly IApiVersionDescriptionProvider _provider;
        private readonly WebApiInfo _webApiInfo;

        public DefaultSwaggerOptions(IApiVersionDescriptionProvider provider, IOptions<WebApiInfo> appInfoConfig)
        {
            _provider = provider;
            _webApiInfo = appInfoConfig.Value;
        }

        public virtual void Configure(SwaggerGenOptions options)
        {
            options.OperationFilter<SwaggerDefaultValues>();
            AddSwaggerDocumentForEachApiVersion(options);
        }

        private void AddSwaggerDocumentForEachApiVersion(SwaggerGenOptions options)
        {
            foreach (var description in _provider.ApiVersionDescriptions)
            {
                // The group name becomes the document name, for example v1 under the 'v'VVV format
                // that SwaggerExtensions sets.
                options.SwaggerDoc(description.GroupName, CreateInfoForApiVersion(description));
            }
        }

        private OpenApiInfo CreateInfoForApiVersion(ApiVersionDescription description)
        {
            var info = new OpenApiInfo()
            {
                Title = _webApiInfo.DisplayName,
                Version = description.ApiVersion.ToString(),
                Description = _webApiInfo.Description,
                Contact = new OpenApiContact()
                {
                    Name = _webApiInfo.TeamContactName,
                    Email = _webApiInfo.TeamContactEmail
                }
            };

            // Deprecated versions keep their document but get a notice appended. With no
            // configured description, the text starts with the leading space.
            if (description.IsDeprecated)
            {
                info.Description += " This API version has been deprecated.";
            }

            return info;
        }
    }
}
