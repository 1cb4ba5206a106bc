/*
 * Looks up two strings for each vendor code type, an ID and a code, from dictionaries filled once
 * in the static constructor. An unknown type gets an empty string rather than an exception.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Sentinel.Helpers
{
    public static class VendorCodesMapper
    {
        private static readonly IDictionary<VendorCodeType, string> _vendorCodeIdMap;
        private static readonly IDictionary<VendorCodeType, string> _vendorCodeMap;

        /// <summary>
        /// Runs once before first use. Adding the same VendorCodeType twice would make
        /// Dictionary.Add throw, which then surfaces as a TypeInitializationException on every
        /// later access.
        /// </summary>
        static VendorCodesMapper()
        {
            _vendorCodeIdMap = new Dictionary<VendorCodeType, string>();
            _vendorCodeMap = new Dictionary<VendorCodeType, string>();

            AddVelnonorVendorCode();
            AddBuildItVendorCode();
        }

        public static string GetVendorCodeId(VendorCodeType vendorCode)
        {
            if (_vendorCodeIdMap.ContainsKey(vendorCode))
            {
                return _vendorCodeIdMap[vendorCode];
            }

            return string.Empty;
        }

        public static string GetVendorCode(VendorCodeType vendorCode)
        {
            if (_vendorCodeMap.ContainsKey(vendorCode))
            {
                return _vendorCodeMap[vendorCode];
            }

            return string.Empty;
        }

        /// <summary>
        /// Each vendor needs one entry in both maps; otherwise one lookup returns empty while the
        /// other succeeds.
        /// </summary>
        private static void AddVelnonorVendorCode()
        {
            _vendorCodeIdMap.Add(VendorCodeType.VELNONOR, "VENDOR_ID_PLACEHOLDER");

            _vendorCodeMap.Add(VendorCodeType.VELNONOR, "VENDOR_CODE_PLACEHOLDER");
        }

        private static void AddBuildItVendorCode()
        {
            _vendorCodeIdMap.Add(VendorCodeType.BuildIT, "BUILDIT_VENDOR_ID_PLACEHOLDER");
            _vendorCodeMap.Add(VendorCodeType.BuildIT, "BUILDIT_VENDOR_CODE_PLACEHOLDER");
        }
    }
}
