/*
 * Sends JSON POST requests to a licensing server whose address is picked once, at construction,
 * from the Development experimental feature. A single shared HttpClient and a Polly retry policy
 * are built in the constructor. PostAsync runs each attempt through that policy, with its own
 * content and its own cancellation timer, so the timeout limits each attempt rather than the whole
 * retried call.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Velnonor.Licensing.ExperimentalFeatures;
using Polly;
using Polly.Retry;

namespace Velnonor.Licensing.Logic
{
    public class ApiCallClient : IApiCallClient
    {
        private const int MaxRetriesAllowed = 3;
        private const int MaxJitterOnWaitTimeAllowedInMillis = 100;
        private readonly HttpClient _httpClient;
        private readonly AsyncRetryPolicy<HttpResponseMessage> _policyAsync;
        private readonly object _httpClientLock = new object();
        private readonly TimeSpan _defaultTimeout = TimeSpan.FromSeconds(100);
        private readonly string _serverAddressProd = "https://license.vendor.example/flm/";
        private readonly string _serverAddressDev = "https://license.vendor.example/flmDev/";

        public ApiCallClient(IExperimentalFeatureAPI experimentalFeature)
        {
            // The flag is read only here, so the base address stays fixed for the lifetime of the
            // client.
            var serverAddress = GetServerAddress(experimentalFeature.GetIsActive(ExperimentalFeatures.ExperimentalFeatures.Development));
            // The client timeout is infinite, so only the per-attempt token in PostAsync limits
            // how long a request can run.
            _httpClient = new HttpClient
            {
                BaseAddress = new Uri(serverAddress),
                Timeout = Timeout.InfiniteTimeSpan,
            };

            _httpClient.DefaultRequestHeaders.Accept.Clear();
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            var jitter = new Random();
            // Only responses with status 400 or 401 are retried, and thrown exceptions, such as
            // cancellation on timeout, pass straight out. The waits are 2, 4 and then 8 seconds,
            // each plus 0–99 ms of jitter.
            _policyAsync = Policy
                .HandleResult<HttpResponseMessage>(r => r.StatusCode == HttpStatusCode.BadRequest || r.StatusCode == HttpStatusCode.Unauthorized)
                .WaitAndRetryAsync(
                    MaxRetriesAllowed,
                    retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)) + TimeSpan.FromMilliseconds(jitter.Next(0, MaxJitterOnWaitTimeAllowedInMillis)));
        }

        public async Task<HttpResponseMessage> PostAsync(string endpoint, string body, TimeSpan? timeout = null)
        {
            return await _policyAsync.ExecuteAsync(async () =>
            {
                // The content is built inside the retried delegate, so each attempt sends a fresh
                // instance.
                var bodyContent = new StringContent(body, Encoding.UTF8, "application/json");
                var actualTimeout = timeout ?? _defaultTimeout;

                using var cts = new CancellationTokenSource(actualTimeout);
                Task<HttpResponseMessage> postTask;
                lock (_httpClientLock)
                {
                    cts.CancelAfter(actualTimeout);
                    postTask = _httpClient.PostAsync(endpoint, bodyContent, cts.Token);
                }
                return await postTask;
            });
        }

        private string GetServerAddress(bool isDevEnvironment)
        {
            return isDevEnvironment ? _serverAddressDev : _serverAddressProd;
        }
    }
}
