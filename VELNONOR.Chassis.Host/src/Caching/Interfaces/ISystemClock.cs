/*
 * Puts the current UTC time behind an interface that callers depend on.
 */
namespace VELNONOR.Chassis.Host.Caching.Interfaces;

public interface ISystemClock
{
    DateTimeOffset UtcNow { get; }
}
