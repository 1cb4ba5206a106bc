/*
 * Refit contract for the health probe, whose response body is read as a plain string.
 */
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace Files.Api.Sdk.Apis
{
    public interface IMonitorApi
    {
        [Get("/api/health")]
        Task<ApiResponse<string>> CheckAsync(CancellationToken cancellationToken);
    }
}
