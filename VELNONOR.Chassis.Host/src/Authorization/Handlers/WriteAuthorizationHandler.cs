/*
 * Vetoes PATCH, POST, PUT and DELETE requests whose user lacks the audience's write scope. It runs
 * on every authorization evaluation but steps aside whenever the evaluation contains a
 * ReadOnlyRequirement. On "read.policy" endpoints, therefore, no write scope is demanded. Like the
 * read handler, it only ever fails and never succeeds.
 */
using VELNONOR.Chassis.Host.Authorization.Extensions;
using VELNONOR.Chassis.Host.Authorization.Requirements;
using VELNONOR.Chassis.Host.Configurations;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net.Http;
using System.Security.Claims;

namespace VELNONOR.Chassis.Host.Authorization.Handlers;

public class WriteAuthorizationHandler : IAuthorizationHandler
{
    private readonly AppSecurity _appSecurity;
    private readonly IHttpContextAccessor _contextAccessor;
    private readonly ILogger<WriteAuthorizationHandler> _logger;

    public WriteAuthorizationHandler(IHttpContextAccessor contextAccessor, ILogger<WriteAuthorizationHandler> logger, IOptions<AppSecurity> appSecurityConfigOptions)
    {
        _contextAccessor = contextAccessor;
        _logger = logger;
        _appSecurity = appSecurityConfigOptions.Value;

    }

    /// <summary>
    /// Returning before the method check means that, under a policy with ReadOnlyRequirement, a
    /// POST is never failed for a missing write scope.
    /// </summary>
    public Task HandleAsync(AuthorizationHandlerContext context)
    {
        //IMPORTANT THIS CONDITIONE MUST BE FIRST ONE!!
        if (IsToIgnoreWriteAuthorizationHandler(context))
            return Task.CompletedTask;

        var currentHttpMethodAction = context.GetCurrentHttpMethodAction();
        if (!string.IsNullOrEmpty(currentHttpMethodAction))
        {
            var scopeClaimsValue = context.User.Claims.Where(c => c.Type == "scope").Select(c => c.Value);
            if (IsWriteAction(currentHttpMethodAction))
            {
                AuthorizeWriteActions(context, scopeClaimsValue);
            }

        }

        return Task.CompletedTask;
    }

    private static bool IsToIgnoreWriteAuthorizationHandler(AuthorizationHandlerContext context)
    {
        // Requirements lists every requirement of the evaluated policy, so one ReadOnlyRequirement
        // anywhere in it is enough to skip this handler.
        return context.Requirements.OfType<ReadOnlyRequirement>().Any();
    }

    private static bool IsWriteAction(string httpMethodAction)
    {
        var httpMethods = new[] { HttpMethod.Patch.ToString(), HttpMethod.Post.ToString(), HttpMethod.Put.ToString(), HttpMethod.Delete.ToString() };
        // Matching ignores case, so "post" and "POST" both count. GET, HEAD and any other method
        // are never checked here.
        return httpMethods.Contains(httpMethodAction, StringComparer.InvariantCultureIgnoreCase);
    }

    private void AuthorizeWriteActions(AuthorizationHandlerContext context, IEnumerable<string> scopeClaimsValue)
    {
        // With Audience "orders", the user needs a scope claim that is exactly "orders.write".
        if (!scopeClaimsValue.Contains(string.Concat(_appSecurity.Audience, ".write")))
        {
            _logger.LogError($"Authorization Denied: {_contextAccessor.HttpContext!.Request.Path}");
            context.Fail();
        }

    }



}
