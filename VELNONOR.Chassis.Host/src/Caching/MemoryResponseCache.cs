/*
 * Adapts an IMemoryCache to IResponseCache. Set stores a CachedResponse as a MemoryCachedResponse
 * and stores any other entry as it is, both expiring after validFor and sized by
 * CacheEntryHelpers. Get turns a stored MemoryCachedResponse back into a CachedResponse and
 * returns anything else cast to IResponseCacheEntry.
 */
using VELNONOR.Chassis.Host.Caching.Entities;
using VELNONOR.Chassis.Host.Caching.Interfaces;
using Microsoft.Extensions.Caching.Memory;

namespace VELNONOR.Chassis.Host.Caching;

internal sealed class MemoryResponseCache : IResponseCache
{
    private readonly IMemoryCache _cache;

    internal MemoryResponseCache(IMemoryCache cache)
    {
        // A null cache is rejected here, so Get and Set can use _cache without checks.
        _cache = cache ?? throw new ArgumentNullException(nameof(cache));
    }

    public IResponseCacheEntry? Get(string key)
    {
        var entry = _cache.Get(key);
        if (entry is MemoryCachedResponse memoryCachedResponse)
        {
            return new CachedResponse
            {
                Created = memoryCachedResponse.Created,
                StatusCode = memoryCachedResponse.StatusCode,
                Headers = memoryCachedResponse.Headers,
                Body = memoryCachedResponse.Body
            };
        }

        // A missing key, or a stored object that is not an IResponseCacheEntry, gives null.
        return entry as IResponseCacheEntry;
    }

    public void Set(string key, IResponseCacheEntry entry, TimeSpan validFor)
    {
        if (entry is CachedResponse cachedResponse)
        {
            // Size is set on both branches, which an IMemoryCache with a SizeLimit requires of
            // every entry.
            _cache.Set(
                key,
                new MemoryCachedResponse
                {
                    Created = cachedResponse.Created,
                    StatusCode = cachedResponse.StatusCode,
                    Headers = cachedResponse.Headers,
                    Body = cachedResponse.Body
                },
                new MemoryCacheEntryOptions()
                {
                    AbsoluteExpirationRelativeToNow = validFor,
                    Size = CacheEntryHelpers.EstimateCachedResponseSize(cachedResponse)
                });
        }
        else
        {
            // Any entry other than CachedResponse is sized as vary-by rules; if it is not a
            // CachedVaryByRules, the cast yields null and its size is 0.
            _cache.Set(key, entry,new MemoryCacheEntryOptions()
            {
                AbsoluteExpirationRelativeToNow = validFor,
                Size = CacheEntryHelpers.EstimateCachedVaryByRulesSize(entry as CachedVaryByRules)
            });
        }
    }
}
