/*
 * Reads the HTTP method of the request under authorization when the handler context's resource is
 * an HttpContext; otherwise it returns null.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;

namespace VELNONOR.Chassis.Host.Authorization.Extensions;

public static class AuthorizationHandlerContextExtensions
{
    public static string? GetCurrentHttpMethodAction(this AuthorizationHandlerContext context)
    {
        if (context.Resource is HttpContext httpContext)
            return httpContext.Request.Method;
        return null;
    }
}
