/*
 * Contract for posting a body to an endpoint; ApiCallClient treats a null timeout as 100 seconds.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velnonor.Licensing.Logic
{
    public interface IApiCallClient
    {
        Task<HttpResponseMessage> PostAsync(string endpoint, string body, TimeSpan? timeout = default);
    }
}
