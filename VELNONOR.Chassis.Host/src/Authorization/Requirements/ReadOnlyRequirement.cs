/*
 * Empty marker requirement that the read policy demands and the write handler looks for.
 */
using Microsoft.AspNetCore.Authorization;

namespace VELNONOR.Chassis.Host.Authorization.Requirements;
public class ReadOnlyRequirement : IAuthorizationRequirement
{
    public ReadOnlyRequirement()
    {
    }
}
