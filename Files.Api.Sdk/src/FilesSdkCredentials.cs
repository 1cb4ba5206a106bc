/*
 * Holds the settings AddFilesApiSdk uses: base URL, token authority, and client-credentials
 * identity and scopes.
 */
namespace Files.Api.Sdk
{
    public class FilesSdkCredentials
    {
        public string ApiUrl { get; set; }
        public string Authority { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string[] Scopes { get; set; } = { "" };
    }
}
