/*
 * Refit contract for file contexts and what is reached through one: its files, and the storage and
 * CDN configurations and tokens it resolves to. Unlike the other API interfaces, these calls
 * return IApiResponse. Each file route is scoped by {fileContextId}, and the two list queries
 * flatten their query objects into the query string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Files.Api.Contracts.V1.CdnConfigurations.Queries.GetCdnConfiguration;
using Files.Api.Contracts.V1.CdnTokens.Queries.GetCdnToken;
using Files.Api.Contracts.V1.FileContexts.Commands.CreateFileContext;
using Files.Api.Contracts.V1.FileContexts.Queries.GetFileContextById;
using Files.Api.Contracts.V1.Files.Commands.CreateFile;
using Files.Api.Contracts.V1.Files.Queries.GetFileByContextAndHash;
using Files.Api.Contracts.V1.Files.Queries.GetFileById;
using Files.Api.Contracts.V1.Files.Queries.GetFilesDifferential;
using Files.Api.Contracts.V1.StorageConfigurations.Queries.GetStorageConfiguration;
using Files.Api.Contracts.V1.StorageTokens.Queries.GetStorageToken;
using Refit;

namespace Files.Api.Sdk.Apis
{
    public interface IFilesContextApi
    {
        [Post("/api/v1/file-contexts")]
        Task<IApiResponse<CreateFileContextResponseApi>> CreateAsync([Body] CreateFileContextCommandApi command, CancellationToken cancellationToken);

        [Get("/api/v1/file-contexts/{id}")]
        Task<IApiResponse<FileContextResponseApi>> GetByIdAsync(Guid id, CancellationToken cancellationToken);

        [Post("/api/v1/file-contexts/{fileContextId}/files")]
        Task<IApiResponse<CreateFileResponseApi>> CreateFileAsync(Guid fileContextId, [Body] CreateFileCommandApi command, CancellationToken cancellationToken);

        [Get("/api/v1/file-contexts/{fileContextId}/files/{fileId}")]
        Task<IApiResponse<FileResponseApi>> GetFileByIdAndContextIdAsync(Guid fileContextId, Guid fileId, CancellationToken cancellationToken);

        /// <summary>
        /// CollectionFormat.Multi repeats the key once per item of a collection property, so a list
        /// of two values under key k is sent as k=v1&amp;k=v2 rather than as one comma-joined
        /// value.
        /// </summary>
        [Get("/api/v1/file-contexts/{fileContextId}/files")]
        Task<IApiResponse<IList<FileResponseApi>>> GetFilesByContextAndHashesAsync(Guid fileContextId, [Query(CollectionFormat.Multi)] GetFilesByContextAndHashesQueryApi query,
            CancellationToken cancellationToken);

        /// <summary>
        /// The literal differential segment sits where GetFileByIdAndContextIdAsync puts a file id.
        /// The query object is flattened the same way as for the hash lookup.
        /// </summary>
        [Get("/api/v1/file-contexts/{fileContextId}/files/differential")]
        Task<IApiResponse<IList<FileResponseApi>>> GetDifferentialAsync(Guid fileContextId, [Query(CollectionFormat.Multi)] GetFilesDifferentialQueryApi query,
            CancellationToken cancellationToken);

        [Get("/api/v1/file-contexts/{fileContextId}/storage-configuration")]
        Task<IApiResponse<StorageConfigurationResponseApi>> GetStorageConfigurationByFileContextIdAsync(Guid fileContextId, CancellationToken cancellationToken);

        /// <summary>
        /// Storage and CDN each have a configuration endpoint and a token endpoint per context, all
        /// read with GET and no body.
        /// </summary>
        [Get("/api/v1/file-contexts/{fileContextId}/storage-token")]
        Task<IApiResponse<StorageTokenResponseApi>> GetStorageTokenByFileContextIdAsync(Guid fileContextId, CancellationToken cancellationToken);

        [Get("/api/v1/file-contexts/{fileContextId}/cdn-configuration")]
        Task<IApiResponse<CdnConfigurationResponseApi>> GetCdnConfigurationByFileContextIdAsync(Guid fileContextId, CancellationToken cancellationToken);

        [Get("/api/v1/file-contexts/{fileContextId}/cdn-token")]
        Task<IApiResponse<CdnTokenResponseApi>> GetCdnTokenByFileContextIdAsync(Guid fileContextId, CancellationToken cancellationToken);
    }
}
