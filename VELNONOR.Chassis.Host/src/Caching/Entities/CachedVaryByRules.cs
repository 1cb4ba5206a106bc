/*
 * Cache entry holding the header names, query keys and key prefix by which cached responses vary.
 */
using VELNONOR.Chassis.Host.Caching.Interfaces;
using Microsoft.Extensions.Primitives;

namespace VELNONOR.Chassis.Host.Caching.Entities;

internal sealed class CachedVaryByRules : IResponseCacheEntry
{
    public StringValues Headers { get; set; }

    public StringValues QueryKeys { get; set; }

    public string VaryByKeyPrefix { get; set; } = null!;
}
