/*
 * Lets callers check the status of an IApiResponse by casting it to Refit's ApiResponse<T> and
 * awaiting EnsureSuccessStatusCodeAsync.
 */
using System.Threading.Tasks;
using Refit;

namespace Files.Api.Sdk.Extensions
{
    public static class ApiResponseExtensions
    {
        public static async Task<IApiResponse<T>> EnsureSuccessStatusCodeAsync<T>(this IApiResponse<T> response) =>
            await ((ApiResponse<T>) response).EnsureSuccessStatusCodeAsync();
    }
}
