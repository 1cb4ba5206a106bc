/*
 * Immutable description of one product in a license. It holds the license id and type, the product
 * id and name, a network flag, an optional free-seat count, and expired and in-use flags. Equality
 * covers all eight fields, so two instances built from the same data compare equal and hash alike,
 * and can serve as set members or dictionary keys.
 */
using System;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class SimpleLicenseProduct :  IEquatable<SimpleLicenseProduct>
    {
        /// <summary>
        /// Sets only the two identifiers. Type and name become null, SeatsFree becomes null because
        /// default for int? is null, and all three flags become false, so this instance equals
        /// another only if those fields are also unset.
        /// </summary>
        public SimpleLicenseProduct(string licenseId, int licenseProductId) : this(licenseId, default, licenseProductId, default, false, default, false, false)
        {
        }

        public SimpleLicenseProduct(string licenseId, string licenseType, int licenseProductId, string licenseProductName, bool isNetwork, int? seatsFree, bool isExpired, bool isInUse)
        {
            LicenseId = licenseId;
            LicenseType = licenseType;
            LicenseProductId = licenseProductId;
            LicenseProductName = licenseProductName;
            IsNetwork = isNetwork;
            SeatsFree = seatsFree;
            IsExpired = isExpired;
            IsInUse = isInUse;
        }

        public string LicenseId { get; }

        public string LicenseType { get; }


        public int LicenseProductId { get; }

        public string LicenseProductName { get; }

        public bool IsNetwork { get; }

        public int? SeatsFree { get; }

        public bool IsExpired { get; }

        public bool IsInUse { get; }

        /// <summary>
        /// Fields are compared one by one, with strings compared by ordinal ==. For example, ("L1",
        /// "net", 7, "A", true, 3, false, true) differs from the same values with SeatsFree null,
        /// because a null int? equals only another null.
        /// </summary>
        public bool Equals(SimpleLicenseProduct other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return LicenseId == other.LicenseId &&
                   LicenseType == other.LicenseType &&
                   LicenseProductId == other.LicenseProductId &&
                   LicenseProductName == other.LicenseProductName &&
                   IsNetwork == other.IsNetwork &&
                   SeatsFree == other.SeatsFree &&
                   IsExpired == other.IsExpired &&
                   IsInUse == other.IsInUse;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match, so an instance of a derived type never equals a
            // base instance even when all fields agree.
            return obj.GetType() == GetType() && Equals((SimpleLicenseProduct) obj);
        }

        public override int GetHashCode()
        {
            // Multiplying by 397 mixes each field into the running value. unchecked lets those
            // products wrap on overflow instead of throwing.
            unchecked
            {
                var hashCode = (LicenseId != null ? LicenseId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LicenseType != null ? LicenseType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ LicenseProductId;
                hashCode = (hashCode * 397) ^ (LicenseProductName != null ? LicenseProductName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IsNetwork.GetHashCode();
                hashCode = ((hashCode * 397) ^ SeatsFree) ?? 0;
                hashCode = (hashCode * 397) ^ IsExpired.GetHashCode();
                hashCode = (hashCode * 397) ^ IsInUse.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// object.Equals(left, right) returns true for two nulls and false when only one side is
        /// null. Otherwise it calls the virtual Equals, so the operators never throw on null
        /// operands.
        /// </summary>
        public static bool operator ==(SimpleLicenseProduct left, SimpleLicenseProduct right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(SimpleLicenseProduct left, SimpleLicenseProduct right)
        {
            return !Equals(left, right);
        }
    }
}
