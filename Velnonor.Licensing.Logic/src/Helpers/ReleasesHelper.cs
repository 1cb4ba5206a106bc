/*
 * Fetches the full list of product releases from the licensing web API with a blocking GET and
 * deserializes the JSON body. Any exception along the way, such as a bad address, a timeout, a
 * non-success status or unreadable JSON, produces an empty list, so callers cannot tell a failure
 * apart from having no releases.
 */
using Velnonor.Licensing.Core.Properties;
using Velnonor.Licensing.Logic.Dto;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
namespace Velnonor.Licensing.Logic.Helpers
{
    internal class ReleasesHelper
    {
        internal static List<ProductReleaseGetDto> GetProductReleases()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Clear();
                    // A slow server can block the caller for up to five minutes.
                    client.Timeout = TimeSpan.FromMinutes(5);
                    // Plain concatenation, so the configured address must end with a slash.
                    string url = Settings.Default.WebLicensingApiAddress + "api/v1/productreleases";
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    // Turns a non-success status into an exception, which the catch below handles.
                    response.EnsureSuccessStatusCode();
                    var productReleases = JsonConvert.DeserializeObject<List<ProductReleaseGetDto>>(response.Content.ReadAsStringAsync().Result);
                    return productReleases;
                }
            }
            catch (Exception )
            {
                var productReleases = new List<ProductReleaseGetDto>();
                return productReleases;
            }
        }
    }
}
