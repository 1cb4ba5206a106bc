/*
 * Wraps the licensing service's activation and update endpoints. Arguments are serialized to JSON
 * with Newtonsoft, posted through IApiCallClient, and the response body is deserialized into a
 * result model. Exceptions are logged and turned into an empty body, so callers see either a
 * result object or null.
 */
using Velnonor.Licensing.Core.ApiModels;
using Velnonor.Licensing.Logging;
using Newtonsoft.Json;

namespace Velnonor.Licensing.Server.Logic;

internal class LicenseServerApi
{
    private readonly IApiCallClient _apiCallClient;

    internal LicenseServerApi(IApiCallClient apiCallClient)
    {
        _apiCallClient = apiCallClient;
    }
    
    private async Task<string> ApiCallAsync(string endpoint, object args, TimeSpan? timeout = default)
    {
        try
        {
            var body = JsonConvert.SerializeObject(args);
            var response = await _apiCallClient.PostAsync(endpoint, body, timeout);
            // A non-success status yields an empty body rather than an exception, so it is not
            // logged here.
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : string.Empty;
        }
        catch (HttpRequestException hre)
        {
            Log.For(this).Error("Network error while activating/updating: [{error}] {message}", hre.HttpRequestError, hre.Message);
        }
        catch (Exception e)
        {
            Log.For(this).Error("Unexpected error while activating/updating: {message}", e.Message);
        }

        // Reached only after one of the catch blocks has logged the failure.
        return string.Empty;
    }

    internal async Task<LicenseActivationResult?> ActivateLicenseAsync(LicenseActivationArgsV2 args)
    {
        var result = await ApiCallAsync("api/v2/activation", args);

        try
        {
            // An empty string deserializes to null without throwing, so failed calls reach the
            // caller as null and skip the catch.
            return JsonConvert.DeserializeObject<LicenseActivationResult>(result);
        }
        catch (Exception ex)
        {
            Log.For(this).Error("Malformed activation response: {message}", ex.Message);
        }

        return null;
    }

    internal async Task<LicenseUpdateResult?> UpdateLicenseAsync(LicenseUpdateArgs args)
    {
        // Updates pass a one-minute timeout per attempt instead of the client's 100-second
        // default.
        var result = await ApiCallAsync("api/v1/update", args, TimeSpan.FromMinutes(1));
        
        try
        {
            return JsonConvert.DeserializeObject<LicenseUpdateResult>(result);
        }
        catch (Exception ex)
        {
            Log.For(this).Error("Malformed update response: {message}", ex.Message);
        }

        return null;
    }
}
