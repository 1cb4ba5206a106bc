/*
 * Keyed store of cached response entries, each kept for the given time span.
 */
namespace VELNONOR.Chassis.Host.Caching.Interfaces;

public interface IResponseCache
{
    IResponseCacheEntry? Get(string key);

    void Set(string key, IResponseCacheEntry entry, TimeSpan validFor);
}
