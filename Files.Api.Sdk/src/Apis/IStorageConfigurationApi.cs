using System.Threading;
using System.Threading.Tasks;
using Files.Api.Contracts.V1.StorageConfigurations.Commands.UpsertStorageConfiguration;
using Refit;

namespace Files.Api.Sdk.Apis
{
    /// <summary>
    /// The twin of ICdnConfigurationApi for storage; Generated.cs has no stub of it.
    /// </summary>
    public interface IStorageConfigurationApi
    {
        [Put("/api/v1/storage-configurations")]
        Task<ApiResponse<UpsertStorageConfigurationResponseApi>> UpsertAsync([Body] UpsertStorageConfigurationCommandApi command, CancellationToken cancellationToken);
    }
}
