/*
 * Each property holds a pair of vendor strings and builds a new Tuple on every read.
 */
using System;

namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    public static class VendorCodes
    {
        public static Tuple<string, string> VELNONORVendorCode => new Tuple<string, string>("<VENDOR_ID>",
            "<VENDOR_CODE>");

        public static Tuple<string, string> BuildITVendorCode => new Tuple<string, string>("<BUILDIT_VENDOR_ID>",
            "<BUILDIT_VENDOR_CODE>");
    }
}
