/*
 * Arguments for a license update: host key data, feature id and application version.
 */
namespace Velnonor.Licensing.Core.ApiModels
{
    public class LicenseUpdateArgs
    {
        public string HostKeyData { get; set; }
        public string FeatureId { get; set; }
        public string AppVersion { get; set; }
    }
}
