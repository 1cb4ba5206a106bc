using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using System.Linq;

namespace VELNONOR.Chassis.Host.Authorization.Extensions
{
    /// <summary>
    /// Extensiones para AuthorizationHandlerContext.
    /// </summary>
    public static class LoggerRegistryExtensions
    {
        /// <summary>
        /// Este método permite capturar en el contexto de authorization
        /// poder de que tipo es el endpoint y capturar la el HttpRequestedMethod
        /// </summary>
        public static HttpMethodActionConstraint GetCurrentHttpMethodActionConstraintOrNull(this AuthorizationHandlerContext context)
        {
            // The resource is an Endpoint only under endpoint routing; otherwise this is null and
            // the method returns null.
            var endpoint = context.Resource as Endpoint;

            // Only the first matching constraint is returned; null when the endpoint declares
            // none.
            return endpoint?.Metadata?
                                .Where(m => m is HttpMethodActionConstraint)
                                .Cast<HttpMethodActionConstraint>()
                                .FirstOrDefault();
        }
    }
}
