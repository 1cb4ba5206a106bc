/*
 * Bound settings whose AuthorityEndPoint must be non-blank for GatekeeperConfigValidator.
 */
namespace VELNONOR.Chassis.Host.Configurations;
public class Gatekeeper
{
    public string? AuthorityEndPoint { get; set; } = default!;
}
