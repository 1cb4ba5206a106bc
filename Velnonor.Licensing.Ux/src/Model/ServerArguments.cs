/*
 * Holds the vendor code and server address; the constructor fills defaults that callers may
 * overwrite.
 */
namespace Velnonor.Licensing.Ux.Model
{
    public class ServerArguments
    {
        public ServerArguments()
        {
            VendorCode = "YOUR_VENDOR_CODE";
            ServerAddress = "http://license.vendor.example:6780/flm/";
        }

        public string VendorCode { get; set; }
        public string ServerAddress { get; set; }
    }
}
