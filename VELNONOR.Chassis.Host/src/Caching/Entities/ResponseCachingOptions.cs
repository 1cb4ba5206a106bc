/*
 * Both limits are in bytes. SizeLimit defaults to 104,857,600 (100 MiB) and MaximumBodySize to
 * 67,108,864 (64 MiB). The internal clock defaults to the real system clock.
 */
using VELNONOR.Chassis.Host.Caching.AspNetCode.Entities;
using VELNONOR.Chassis.Host.Caching.Interfaces;
using System.ComponentModel;

namespace VELNONOR.Chassis.Host.Caching.Entities;

public class ResponseCachingOptions
{
    public long SizeLimit { get; set; } = 100 * 1024 * 1024;

    public bool UseCaseSensitivePaths { get; set; }
    public long MaximumBodySize { get; set; } = 64 * 1024 * 1024;
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ISystemClock SystemClock { get; set; } = new SystemClock();
}
