/*
 * Sends JSON POST requests to the licensing activation service and retries them through a Polly
 * policy. The constructor picks the base address from the GefPostgreSql experimental feature flag.
 * It sets the HttpClient timeout to infinite, so each attempt is bounded only by its own
 * cancellation token. PostAsync runs every attempt inside the retry policy, which repeats on a 400
 * or 500 status or a TaskCanceledException. It waits 1, 2 and then 3 seconds, so one call can send
 * the request up to four times.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Velnonor.Licensing.ExperimentalFeatures;
using Polly;
using Polly.Retry;

namespace Velnonor.Licensing.Server.Logic;

public class ApiCallClient: IApiCallClient
{
    /// <summary>
    /// Counts retries after the first attempt, not total attempts.
    /// </summary>
    private const int MaxRetriesAllowed = 3;

    /// <summary>
    /// A 400 is retried just like a 500, so a rejected body is sent again unchanged on each retry.
    /// </summary>
    private static bool IsRetryStatusCode(HttpStatusCode statusCode) => 
        statusCode is HttpStatusCode.BadRequest or HttpStatusCode.InternalServerError;

    private readonly object _httpClientLock = new();
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Used per attempt when the caller passes no timeout, so each retry gets a fresh 100-second
    /// window.
    /// </summary>
    private readonly TimeSpan _defaultTimeout = TimeSpan.FromSeconds(100);
    private readonly string _serverAddressProd = "https://activation.example/flm/";
    private readonly string _serverAddressDev = "https://activation-test.example/flm/";
    private readonly AsyncRetryPolicy<HttpResponseMessage> _policyAsync;

    public ApiCallClient(IExperimentalFeature experimentalFeature)
    { 
        // An active GefPostgreSql feature selects the test address; otherwise production is used.
        var serverAddress = GetServerAddress(experimentalFeature.GetIsActive(ExperimentalFeaturesNames.GefPostgreSql));

        _httpClient = new HttpClient
        {
            BaseAddress = new Uri(serverAddress),
            Timeout = System.Threading.Timeout.InfiniteTimeSpan
        };

        _httpClient.DefaultRequestHeaders.Accept.Clear();
        _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        // The delay equals the attempt number in seconds: 1 s, 2 s, 3 s. The worst case adds 6 s
        // of waiting on top of four timed attempts.
        _policyAsync = Policy
            .HandleResult<HttpResponseMessage>(result => IsRetryStatusCode(result.StatusCode))
            .Or<TaskCanceledException>()
            .WaitAndRetryAsync(MaxRetriesAllowed, retryAttempt => TimeSpan.FromSeconds(retryAttempt));
    }

    public async Task<HttpResponseMessage> PostAsync(string endpoint, string body, TimeSpan? timeout = default)
    {
        return await _policyAsync.ExecuteAsync(async () =>
        {
            // Try/catch not needed here, it is already handled in LicenseServerApi.ApiCallAsync
            var content = new StringContent(body, Encoding.UTF8, "application/json");
            // Each attempt builds its own content from the same body string and uses the caller's
            // timeout, or the 100-second default if none was passed.
            var timeoutToUse = timeout ?? _defaultTimeout;
            
            // The token source is created inside the retried lambda, so each attempt starts its
            // own countdown. When it fires, the cancelled send surfaces as TaskCanceledException,
            // which the policy retries.
            using var tokenSource = new CancellationTokenSource(timeoutToUse);
            Task<HttpResponseMessage> response;
            
            // The lock covers only starting the send, not awaiting it, so concurrent posts still
            // overlap on the shared HttpClient.
            lock (_httpClientLock)
            {
                response = _httpClient.PostAsync(endpoint, content, tokenSource.Token);
            }

            await response;
            // Result is read only after the await has finished, so it returns at once.
            return response.Result;
        });
    }

    private string GetServerAddress(bool isDevEnvironment)
    {
        return isDevEnvironment? _serverAddressDev: _serverAddressProd;
    }
}
