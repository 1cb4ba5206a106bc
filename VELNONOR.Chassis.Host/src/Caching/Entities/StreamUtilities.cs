/*
 * A single settable segment size shared process-wide, 81,920 bytes (80 KiB) by default.
 */
using System.Buffers;
using System.Runtime.CompilerServices;

namespace VELNONOR.Chassis.Host.Caching.Entities;

internal static class StreamUtilities
{
    internal static int BodySegmentSize
    {
        get;
        set;
    } = 80 * 1024;
}
