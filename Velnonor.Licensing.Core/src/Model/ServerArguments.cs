/*
 * Carries a vendor code type for the server, fixed at construction.
 */
using Velnonor.Licensing.Core.Helpers;

namespace Velnonor.Licensing.Models
{
    public class ServerArguments
    {
        public ServerArguments(VendorCodeType vendorCodeType)
        {
            VendorCodeType = vendorCodeType;
        }

        public VendorCodeType VendorCodeType { get; }
    }
}
