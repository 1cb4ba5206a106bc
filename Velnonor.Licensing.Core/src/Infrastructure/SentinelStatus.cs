/*
 * Immutable value made of a status code, a liveness flag and localized text. A private IsEmpty
 * flag separates the empty value from any status built through the public constructor.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public readonly struct SentinelStatus
    {
        /// <summary>
        /// Builds a fresh empty value on each read: alive, code -1, empty text and IsEmpty true.
        /// Only this property can set IsEmpty.
        /// </summary>
        public static SentinelStatus EmptySentinelStatus { get => new SentinelStatus(true, -1, string.Empty, true); }
        private bool IsEmpty { get; }

        public SentinelStatus(bool alive, int statusCode, string localizedDescription) : this(alive, statusCode, localizedDescription, false)
        {
        }
        private SentinelStatus(bool alive, int statusCode, string localizedDescription, bool isEmpty)
        {
            Alive = alive;
            StatusCode = statusCode;
            LocalizedDescription = localizedDescription;
            IsEmpty = isEmpty;
        }

        public bool Alive { get; }
        public int StatusCode { get; }
        public string LocalizedDescription { get; }

        // Being a struct, we need to implement equality manually.
        public override bool Equals(object obj)
        {
            if (obj is SentinelStatus)
            {
                var other = (SentinelStatus)obj;
                // LocalizedDescription is ignored, so statuses that differ only in text are equal.
                // A public status with alive true and code -1 still differs from the empty one
                // through IsEmpty.
                return this.Alive == other.Alive
                    && this.StatusCode == other.StatusCode
                    && this.IsEmpty == other.IsEmpty;
            }
            return false;
        }
        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal values share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 1478861460;
            hashCode = hashCode * -1521134295 + this.IsEmpty.GetHashCode();
            hashCode = hashCode * -1521134295 + this.Alive.GetHashCode();
            hashCode = hashCode * -1521134295 + this.StatusCode.GetHashCode();
            return hashCode;
        }
    }
}
