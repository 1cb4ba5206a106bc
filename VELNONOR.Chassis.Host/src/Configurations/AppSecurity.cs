/*
 * Bound app security settings, whose Audience must be non-blank for AppSecurityConfigValidator.
 */
namespace VELNONOR.Chassis.Host.Configurations;
public class AppSecurity
{
    public string? Audience { get; set; }
}
