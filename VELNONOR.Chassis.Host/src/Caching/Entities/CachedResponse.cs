/*
 * Holds a cached response: its creation time, status code, headers, and a body kept as a list of
 * byte arrays with a separately supplied total length. CopyToAsync replays the body into a
 * PipeWriter one segment at a time, in list order.
 */
using System.Collections.Generic;
using VELNONOR.Chassis.Host.Caching.Interfaces;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using System.Threading;
using System.IO.Pipelines;

namespace VELNONOR.Chassis.Host.Caching.Entities;

internal sealed class CachedResponse : IResponseCacheEntry
{
    public DateTimeOffset Created { get; set; }

    public int StatusCode { get; set; }

    public IHeaderDictionary Headers { get; set; } = null!;

    public CachedResponseBody Body { get; set; } = null!;
}

internal sealed class CachedResponseBody
{
    public CachedResponseBody(List<byte[]> segments, long length)
    {
        ArgumentNullException.ThrowIfNull(segments, nameof(segments));
        Segments = segments;
        // Length is stored as given; it is not computed from the segments.
        Length = length;
    }

    public List<byte[]> Segments { get; }

    public long Length { get; }

    public async Task CopyToAsync(PipeWriter destination, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(destination, nameof(destination));

        foreach (var segment in Segments)
        {
            // Cancellation is checked before each segment, so a cancelled copy stops between
            // writes.
            cancellationToken.ThrowIfCancellationRequested();

            await destination.WriteAsync(segment, cancellationToken);
        }
    }
}
