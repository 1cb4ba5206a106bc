/*
 * Sends license activation, warranty plan and license update requests to the license server as
 * JSON POSTs and returns the typed result of each. The three public-facing methods all go through
 * ApiCallAsync, which builds a client per call from the stored server address, and then
 * deserialize the response body. Any exception thrown on the way, from connecting, waiting or
 * parsing, is caught in the calling method and turned into a result object with the ErrorConnected
 * status, so callers get a result rather than an exception.
 */
using Velnonor.Licensing.Core.ApiModel;
using Velnonor.Licensing.Core.Helpers;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Velnonor.Licensing.Logic
{
    /// <summary>
    /// Klient do wywołań API na serwerze.
    /// </summary>
    internal class LicenseServerApi
    {
        /// <summary>
        /// Base URI for every call; each endpoint is a relative path resolved against it, so if
        /// this address carries a path it needs a trailing slash or its last segment is replaced.
        /// </summary>
        private readonly string _serverAddress;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="serverAddress">Adres serwera licencji.</param>
        internal LicenseServerApi(string serverAddress)
        {
            _serverAddress = serverAddress;
        }

        /// <summary>
        /// Wykonuje wywołanie API.
        /// </summary>
        /// <param name="endpoint">Endpoint do wywołania.</param>
        /// <param name="args">Argumenty wywołania (parametr POST, serializowany do Json).</param>
        /// <param name="timeout">Timeout.</param>
        private async Task<string> ApiCallAsync(string endpoint,
                                         object args,
                                         TimeSpan? timeout = null)
        {
            // A new client is created on each call, so the base address, timeout and headers set
            // below apply only to this request.
            var client = new HttpClient();
            client.BaseAddress = new Uri(_serverAddress);

            // With no timeout given the client keeps its default of 100 seconds; when the limit
            // expires the await throws and the caller's catch reports ErrorConnected.
            if (timeout != null)
            {
                client.Timeout = (TimeSpan)timeout;
            }
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept
                .Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // The arguments object becomes the UTF-8 JSON request body.
            var content = new StringContent(JsonConvert.SerializeObject(args),
                Encoding.UTF8,
                "application/json");

            // ConfigureAwait(false) lets the continuation run without returning to the caller's
            // synchronization context.
            var responseString = await client.PostAsync(
                                        endpoint, 
                                        content)
                                   .ConfigureAwait(false);

            // The body is read and returned without checking the HTTP status code, so a server
            // error page reaches the deserializer in the calling method.
            return await responseString.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Uaktywnienie licencji w oparciu o klucz licencji. Nowa wersja.
        /// </summary>
        /// <param name="args">Argumenty wywołania.</param>
        internal async Task<LicenseActivationResult> ActivateLicenseAsync(
                                                        LicenseActivationArgsV2 args)
        {
            try
            {
                // The activation call uses the v2 endpoint with the default client timeout.
                var responseResult = await ApiCallAsync(
                                    "api/v2/activation",
                                    args)
                                    .ConfigureAwait(false);

                return JsonConvert.DeserializeObject<LicenseActivationResult>(
                                            responseResult);
            }
            catch (Exception e)
            {
                // DataToApply is set to an empty string rather than left null, and the exception
                // text is kept in Message and SystemMessage for display and diagnostics.
                return new LicenseActivationResult
                {
                    DataToApply = string.Empty,
                    Message = e.Message,
                    SystemMessage = ExceptionHelper.GetAllMessages(e),
                    ResultStatus = (int)ActivationResultStatusEnum.ErrorConnected
                };
            }
        }

        /// <summary>
        /// Pobierz informację o planie gwarancyjnym.
        /// </summary>
        /// <param name="args">Argumenty wywołania.</param>
        internal async Task<WarrantyPlanResult> RequestWarrantyPlanAsync(WarrantyPlanArgs args)
        {
            try
            {
                var responseResult = await ApiCallAsync(
                                    "api/v1/warrantyplan",
                                    args)
                                    .ConfigureAwait(false);

                return JsonConvert.DeserializeObject
                    <WarrantyPlanResult>(responseResult);
            }
            catch (Exception e)
            {
                // Exists is false here, so a connection failure reads as no warranty plan, and
                // ResultStatus tells the two cases apart.
                return new WarrantyPlanResult
                {
                    Exists = false,
                    Message = e.Message,
                    SystemMessage = ExceptionHelper.GetAllMessages(e),
                    ResultStatus = (int)ActivationResultStatusEnum.ErrorConnected
                };
            }
        }

        /// <summary>
        /// Aktualizacja licencji na komputerze klienta.
        /// </summary>
        /// <param name="args">Argumenty wywołania.</param>
        internal async Task<LicenseUpdateResult> UpdateLicenseAsync(
                                                LicenseUpdateArgs args)
        {
            try
            {
                // The update call raises the timeout to five minutes instead of the default.
                var responseResult = await ApiCallAsync(
                                    "api/v1/update",
                                    args,
                                    TimeSpan.FromMinutes(5))
                                    .ConfigureAwait(false);
                return JsonConvert.DeserializeObject<LicenseUpdateResult>(
                                            responseResult);
            }
            catch (Exception e)
            {
                // DataToApply is an empty array, so callers can iterate it without a null check.
                return new LicenseUpdateResult
                {
                    DataToApply = Array.Empty<string>(),
                    Message = e.Message,
                    SystemMessage = ExceptionHelper.GetAllMessages(e),
                    ResultStatus = (int)ActivationResultStatusEnum.ErrorConnected
                };
            }
        }
    }
}
