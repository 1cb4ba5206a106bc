/*
 * Monitoring settings, where both properties are nullable so that null marks a value the caller
 * left unset.
 */
namespace VELNONOR.Chassis.Host.Contracts.Monitoring
{
    public enum MonitorGdprUserType
    {
        Unknown,
        LoggedUser,
        Environment,
        NotEuropean
    }
    public class MonitorOptions
    {
        public MonitorGdprUserType? GdprUserType { get; set; }
        public string? AppName { get; set; }
    }
}
