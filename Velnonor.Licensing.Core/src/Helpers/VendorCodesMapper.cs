/*
 * Maps each VendorCodeType to two strings, an id and a code, kept in two dictionaries that the
 * static constructor fills once, before the type is first used. GetVendorCodeId and GetVendorCode
 * only read these maps, so their contents stay fixed after start-up.
 */
using System.Collections.Generic;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Models
{
    /// <summary>
    /// Each member gets one entry in both maps, added by its own Add method below.
    /// </summary>
    public enum VendorCodeType
    {
        VELNONOR,
        BuildIT
    }
}

namespace Velnonor.Licensing.Core.Helpers
{

    public static class VendorCodesMapper
    {
        /// <summary>
        /// Keyed by vendor type and written only during static construction. After that it is only
        /// read.
        /// </summary>
        private static readonly IDictionary<VendorCodeType, string> _vendorCodeIdMap;
        private static readonly IDictionary<VendorCodeType, string> _vendorCodeMap;

        /// <summary>
        /// Both maps are filled once, here. A duplicate key would make Add throw and leave the
        /// whole type unusable through TypeInitializationException.
        /// </summary>
        static VendorCodesMapper()
        {
            _vendorCodeIdMap = new Dictionary<VendorCodeType, string>();
            _vendorCodeMap = new Dictionary<VendorCodeType, string>();

            AddVelnonorVendorCode();
            AddBuildItVendorCode();
        }

        /// <summary>
        /// An unmapped type returns an empty string instead of throwing.
        /// </summary>
        public static string GetVendorCodeId(VendorCodeType vendorCode)
        {
            if (_vendorCodeIdMap.ContainsKey(vendorCode))
            {
                return _vendorCodeIdMap[vendorCode];
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses the same empty-string fallback as GetVendorCodeId, but reads the code map. The Add
        /// methods fill both maps together, so a type has both entries or neither.
        /// </summary>
        public static string GetVendorCode(VendorCodeType vendorCode)
        {
            if (_vendorCodeMap.ContainsKey(vendorCode))
            {
                return _vendorCodeMap[vendorCode];
            }
            return string.Empty;
        }

        private static void AddVelnonorVendorCode()
        {
            _vendorCodeIdMap.Add(VendorCodeType.VELNONOR, "<VENDOR_ID_1>");
            _vendorCodeMap.Add(VendorCodeType.VELNONOR, @"<VENDOR_CODE_1>");
        }

        private static void AddBuildItVendorCode()
        {
            _vendorCodeIdMap.Add(VendorCodeType.BuildIT, "<VENDOR_ID_2>");
            _vendorCodeMap.Add(VendorCodeType.BuildIT, @"<VENDOR_CODE_2>");
        }
    }
}
