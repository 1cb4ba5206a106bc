/*
 * Refit contract for the CDN endpoints. Refit builds each HTTP call from the attributes, fills
 * route placeholders from parameters of the same name and serialises [Body] arguments as the
 * request body. Credentials sit under a CDN, so their calls also take the CDN id.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Files.Api.Contracts.V1.Cdn.Commands.CreateCdn;
using Files.Api.Contracts.V1.Cdn.Queries.GetCdnById;
using Files.Api.Contracts.V1.CdnCredentials.Commands.CreateCdnCredentials;
using Files.Api.Contracts.V1.CdnCredentials.Queries.GetCdnCredentialsById;
using Refit;

namespace Files.Api.Sdk.Apis
{
    public interface ICdnApi
    {
        [Post("/api/v1/cdns")]
        Task<ApiResponse<CreateCdnResponseApi>> CreateAsync([Body] CreateCdnCommandApi command, CancellationToken cancellationToken);

        [Get("/api/v1/cdns/{id}")]
        Task<ApiResponse<CdnResponseApi>> GetByIdAsync(Guid id, CancellationToken cancellationToken);

        [Post("/api/v1/cdns/{cdnId}/credentials")]
        Task<ApiResponse<CreateCdnCredentialsResponseApi>> CreateCdnCredentialsAsync(Guid cdnId, [Body] CreateCdnCredentialsCommandApi command,
            CancellationToken cancellationToken);

        /// <summary>
        /// Refit binds {cdnCrendentialsId} to the parameter by name, so both spellings must change
        /// together.
        /// </summary>
        [Get("/api/v1/cdns/{cdnId}/credentials/{cdnCrendentialsId}")]
        Task<ApiResponse<CdnCredentialsResponseApi>> GetCdnCredentialsByIdAsync(Guid cdnId, Guid cdnCrendentialsId, CancellationToken cancellationToken);
    }
}
