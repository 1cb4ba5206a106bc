using System.Linq;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;
using Swashbuckle.AspNetCore.SwaggerGen;

namespace VELNONOR.Chassis.Host.Swagger
{
    /// <summary>
    /// Represents the Swagger/Swashbuckle operation filter used to document the implicit API version parameter.
    /// </summary>
    /// <remarks>This <see cref="IOperationFilter"/> is only required due to bugs in the <see cref="SwaggerGenerator"/>.
    /// Once they are fixed and published, this class can be removed.</remarks>
    public class SwaggerDefaultValues : IOperationFilter
    {
        /// <summary>
        /// Applies the filter to the specified operation using the given context.
        /// </summary>
        /// <param name="operation">The operation to apply the filter to.</param>
        /// <param name="context">The current operation filter context.</param>
        public void Apply(OpenApiOperation operation, OperationFilterContext context)
        {
            var apiDescription = context.ApiDescription;

            // The |= keeps any deprecation that is already set, so a flag is never cleared here.
            operation.Deprecated |= apiDescription.IsDeprecated();

            // REF: https://github.com/domaindrivendev/Swashbuckle.AspNetCore/issues/1752#issue-663991077
            if (operation.Parameters == null)
            {
                return;
            }

            foreach (var parameter in operation.Parameters)
            {
                // First throws if an OpenAPI parameter has no ApiExplorer parameter with the same
                // name.
                var apiParameter = apiDescription.ParameterDescriptions.First(p => p.Name == parameter.Name);

                // Values already present on the parameter are kept; only missing ones are filled
                // in.
                parameter.Description ??= apiParameter.ModelMetadata?.Description;

                // A default value is written as a string whatever its type, for example 5 becomes
                // "5".
                if (parameter.Schema.Default == null && apiParameter.DefaultValue != null)
                {
                    parameter.Schema.Default = new OpenApiString(apiParameter.DefaultValue.ToString());
                }

                parameter.Required |= apiParameter.IsRequired;
            }
        }
    }
}
