/*
 * Vetoes GET requests whose user lacks the audience's read scope, and makes no decision on any
 * other request. Because it implements IAuthorizationHandler directly, the framework calls it on
 * every authorization evaluation, whatever requirements the policy holds. It never calls Succeed,
 * so it can only fail an evaluation; another handler must satisfy the requirements.
 */
using VELNONOR.Chassis.Host.Authorization.Extensions;
using VELNONOR.Chassis.Host.Configurations;
using GDPR.Core;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net.Http;
using System.Security.Claims;

namespace VELNONOR.Chassis.Host.Authorization.Handlers;
public class ReadAuthorizationHandler : IAuthorizationHandler
{
    private readonly AppSecurity _appSecurity;
    private readonly IHttpContextAccessor _contextAccessor;
    private readonly ILogger _logger;

    public ReadAuthorizationHandler(IHttpContextAccessor contextAccessor, ILogger<ReadAuthorizationHandler> logger, IOptions<AppSecurity> appSecurityConfigOptions)
    {
        _contextAccessor = contextAccessor;
        _logger = logger;
        _appSecurity = appSecurityConfigOptions.Value;
    }
    public Task HandleAsync(AuthorizationHandlerContext context)
    {
        var currentHttpMethodAction = context.GetCurrentHttpMethodAction();
        if (!string.IsNullOrEmpty(currentHttpMethodAction))
        {
            // Every "scope" claim is collected, and a match on any one of them is enough. A single
            // claim holding several space-separated scopes would not match.
            var scopeClaimsValue = context.User.Claims.Where(c => c.Type == "scope").Select(c => c.Value);
            if (IsReadAction(currentHttpMethodAction))
            {
                AuthorizeReadActions(context, scopeClaimsValue);
            }


        }

        return Task.CompletedTask;
    }

    private static bool IsReadAction(string httpMethodAction)
    {
        return string.Equals(httpMethodAction, HttpMethod.Get.ToString(), StringComparison.InvariantCultureIgnoreCase);
    }

    private void AuthorizeReadActions(AuthorizationHandlerContext context, IEnumerable<string> scopeClaimsValue)
    {
        // With Audience "orders", the required value is exactly "orders.read"; the comparison is
        // case-sensitive.
        if (!scopeClaimsValue.Contains(string.Concat(_appSecurity.Audience, ".read")))
        {
            if (_contextAccessor.HttpContext is not null)
                _logger.LogError($"Authorization Denied: {_contextAccessor.HttpContext.Request.Path}");
            // Fail makes the whole evaluation fail, even if other handlers succeeded.
            context.Fail();
        }

    }


}
