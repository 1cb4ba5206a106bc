/*
 * Data carriers for a license activation call. There are two argument shapes: the second takes
 * several host key strings plus ServerGuid where the first takes one host key string. A result
 * holds a status code, the product key, data to apply and two message texts.
 */
namespace Velnonor.Licensing.Core.ApiModels
{
    public class LicenseActivationArgs
    {
        public string ProductKey { get; set; }
        public string HostKeyData { get; set; }
        public string FeatureId { get; set; }
        public string AppVersion { get; set; }
    }

    public class LicenseActivationArgsV2
    {
        public string ProductKey { get; set; }
        public string [] HostKeyDatas { get; set; }
        public string FeatureId { get; set; }
        public string AppVersion { get; set; }
        public string ServerGuid { get; set; }
    }

    public class LicenseActivationResult
    {
        public int ResultStatus { get; set; }
        public string ProductKey { get; set; }
        public string DataToApply { get; set; }
        public string Message { get; set; }
        public string SystemMessage { get; set; }

    }
}
