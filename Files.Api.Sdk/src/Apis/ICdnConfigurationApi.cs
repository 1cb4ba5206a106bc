/*
 * Refit contract with one PUT that creates or replaces the CDN configuration from the command
 * body; the route carries no id.
 */
using System.Threading;
using System.Threading.Tasks;
using Files.Api.Contracts.V1.CdnConfigurations.Commands.UpsertStorageConfiguration;
using Refit;

namespace Files.Api.Sdk.Apis
{
    public interface ICdnConfigurationApi
    {
        [Put("/api/v1/cdn-configurations")]
        Task<ApiResponse<UpsertCdnConfigurationResponseApi>> UpsertAsync([Body] UpsertCdnConfigurationCommandApi command, CancellationToken cancellationToken);
    }
}
