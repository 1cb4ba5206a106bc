/*
 * Exposes, as a single read-only flag, whether monitoring is currently enabled.
 */
namespace VELNONOR.Chassis.Host.Monitoring
{
    public interface IGdprStateSynchronizer
    {
        bool IsMonitoringEnabled { get; }
    }
}
