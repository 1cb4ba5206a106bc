/*
 * Wall clock behind ISystemTime; liveness deadlines are built from its UTC time.
 */
using System;

namespace Velnonor.Licensing.Server.Services;

internal class SystemTime : ISystemTime
{
    public DateTime GetCurrentTime() => DateTime.Now;
    public DateTime GetCurrentTimeInUtc() => DateTime.UtcNow;
}
