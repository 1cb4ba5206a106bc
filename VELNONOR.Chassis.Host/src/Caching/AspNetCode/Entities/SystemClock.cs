/*
 * Returns the real current UTC time, read afresh on each access.
 */
using VELNONOR.Chassis.Host.Caching.Interfaces;

namespace VELNONOR.Chassis.Host.Caching.AspNetCode.Entities;

public class SystemClock : ISystemClock
{
    public DateTimeOffset UtcNow { get => DateTimeOffset.UtcNow; }
}
