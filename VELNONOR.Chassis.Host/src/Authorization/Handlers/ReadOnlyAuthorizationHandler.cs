/*
 * Satisfies the ReadOnlyRequirement that "read.policy" demands when the user holds a scope claim
 * equal to the configured audience followed by ".read". The base class calls it once for each
 * ReadOnlyRequirement in the evaluation. Without a match it neither succeeds nor fails, so the
 * requirement stays unmet unless another handler succeeds it.
 */
using VELNONOR.Chassis.Host.Authorization.Extensions;
using VELNONOR.Chassis.Host.Authorization.Requirements;
using VELNONOR.Chassis.Host.Configurations;
using VELNONOR.Chassis.Host.Hosting.WebApi;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace VELNONOR.Chassis.Host.Authorization.Handlers;

public class ReadOnlyAuthorizationHandler : AuthorizationHandler<ReadOnlyRequirement>
{
    private readonly AppSecurity _appSecurity;

    public ReadOnlyAuthorizationHandler(IOptions<AppSecurity> appSecurityConfigOptions)
    {
        _appSecurity = appSecurityConfigOptions.Value;
    }
    protected override Task HandleRequirementAsync(AuthorizationHandlerContext context, ReadOnlyRequirement requirement)
    {
        var scopeClaimsValue = context.User.Claims.Where(c => c.Type == "scope").Select(c => c.Value);
        if (scopeClaimsValue.Contains(string.Concat(_appSecurity.Audience, ".read")))
        {
            context.Succeed(requirement);
        }

        return Task.CompletedTask;
    }
}
