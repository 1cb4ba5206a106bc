/*
 * Refit contract for storages and their credentials, shaped like the CDN contract. Routes fill
 * placeholders from parameters of the same name, and [Body] arguments become the request body.
 * Credentials are nested under a storage, so reading one takes both ids.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Files.Api.Contracts.V1.StorageCredentials.Commands.CreateStorageCredentials;
using Files.Api.Contracts.V1.StorageCredentials.Queries.GetStorageCredentialsById;
using Files.Api.Contracts.V1.Storages.Commands.CreateStorage;
using Files.Api.Contracts.V1.Storages.Queries.GetStorageById;
using Refit;

namespace Files.Api.Sdk.Apis
{
    public interface IStorageApi
    {
        [Post("/api/v1/storages")]
        Task<ApiResponse<CreateStorageResponseApi>> CreateAsync([Body] CreateStorageCommandApi command, CancellationToken cancellationToken);

        [Get("/api/v1/storages/{id}")]
        Task<ApiResponse<StorageResponseApi>> GetByIdAsync(Guid id, CancellationToken cancellationToken);

        /// <summary>
        /// The route segment names the storage that will own the new credentials.
        /// </summary>
        [Post("/api/v1/storages/{storageId}/credentials")]
        Task<ApiResponse<CreateStorageCredentialsResponseApi>> CreateStorageCredentialsAsync(Guid storageId, [Body] CreateStorageCredentialsCommandApi command,
            CancellationToken cancellationToken);

        [Get("/api/v1/storages/{storageId}/credentials/{storageCredentialsId}")]
        Task<ApiResponse<StorageCredentialsResponseApi>> GetStorageCredentialsByIdAsync(Guid storageId, Guid storageCredentialsId, CancellationToken cancellationToken);
    }
}
