/*
 * Plain data carriers for the entitlement results of a license update. The overall result holds
 * containers, and each container lists product releases both directly and grouped under product
 * keys. Constructors create empty lists, so callers can add entries at once without null checks.
 * ProductRelease defines value equality so that identical releases compare equal in collections.
 */
using System;
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.ApiModels
{
    public class LicenseUpdateEntitlementInformation
    {
        /// <summary>
        /// Starts with an empty list, so a result with no entitlements enumerates as empty rather
        /// than null.
        /// </summary>
        public LicenseUpdateEntitlementInformation()
        {
            EntitledContainers = new List<EntitledContainer>();
        }

        public int ResultStatus { get; set; }

        public List<EntitledContainer> EntitledContainers { get; set; }

        public string SystemMessage { get; set; }
    }

    public class EntitledContainer
    {
        /// <summary>
        /// Both lists start empty, so a container can hold products reached directly, through keys,
        /// or both.
        /// </summary>
        public EntitledContainer()
        {
            EntitledProducts = new List<ProductRelease>();
            EntitledProductKeys = new List<EntitledProductKey>();
        }

        public string ContainerId { get; set; }
        public List<ProductRelease> EntitledProducts { get; set; }
        public List<EntitledProductKey> EntitledProductKeys { get; set; }
    }

    public class EntitledProductKey
    {
        public EntitledProductKey()
        {
            EntitledProducts = new List<ProductRelease>();
        }

        public string ProductKey { get; set; }
        public List<ProductRelease> EntitledProducts { get; set; }
    }

    public class ProductRelease
    {
        public string Id { get; set; }
        public DateTime Date { get; set; }
        public string Features { get; set; }
        public string SalesforceProductName { get; set; }
        public string SalesforceProductVersion { get; set; }
        public string ProductLineName { get; set; }

        /// <summary>
        /// Two releases are equal only when all six fields match. Strings are compared with
        /// string.Equals, which is ordinal and case-sensitive. Dates are compared with
        /// DateTime.Equals, which compares ticks and ignores DateTimeKind. Any object that is not a
        /// ProductRelease gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var compareTo = obj as ProductRelease;

            if (compareTo == null)
            {
                return false;
            }

            if (Id.Equals(compareTo.Id))
            {
                if (Date.Equals(compareTo.Date) &&
                    Features.Equals(compareTo.Features) &&
                    SalesforceProductName.Equals(compareTo.SalesforceProductName) &&
                    SalesforceProductVersion.Equals(compareTo.SalesforceProductVersion) &&
                    ProductLineName.Equals(compareTo.ProductLineName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// XORs the hashes of the same six fields that Equals compares, so equal releases always
        /// get equal hashes, as hash-based collections require.
        /// </summary>
        public override int GetHashCode() =>
            Id.GetHashCode() ^ Date.GetHashCode() ^ Features.GetHashCode() ^ SalesforceProductName.GetHashCode() ^
            SalesforceProductVersion.GetHashCode() ^ ProductLineName.GetHashCode();
    }

    /// <summary>
    /// Result of applying an update, carrying a numeric status, the data items to apply, and a user
    /// message and a system message.
    /// </summary>
    public class LicenseUpdateResult
    {
        public int ResultStatus { get; set; }
        public string[] DataToApply { get; set; }
        public string Message { get; set; }
        public string SystemMessage { get; set; }
    }
}
