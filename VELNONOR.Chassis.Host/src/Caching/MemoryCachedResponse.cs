/*
 * Holds what the in-memory cache stores for a response: creation time, status code, headers and
 * body. Headers start empty, and Body must be assigned before use.
 */
using VELNONOR.Chassis.Host.Caching.Entities;
using Microsoft.AspNetCore.Http;

namespace VELNONOR.Chassis.Host.Caching;

internal sealed class MemoryCachedResponse
{
    public DateTimeOffset Created { get; set; }
    public int StatusCode { get; set; }
    public IHeaderDictionary Headers { get; set; } = new HeaderDictionary();
    public CachedResponseBody Body { get; set; } = null!;
}
