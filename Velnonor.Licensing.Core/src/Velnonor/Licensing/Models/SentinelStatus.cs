/*
 * Immutable status with alive flag, code and description. A hidden IsEmpty marker makes the
 * placeholder EmptySentinelStatus, with code -1, distinct from any real status, even a real status
 * with code -1.
 */
namespace Velnonor.Licensing.Models
{
    public readonly struct SentinelStatus
    {
        /// <summary>
        /// Public construction always clears IsEmpty. Only EmptySentinelStatus sets it.
        /// </summary>
        public SentinelStatus(bool alive, int statusCode, string localizedDescription) : this(alive, statusCode, localizedDescription, false)
        { }

        private SentinelStatus(bool alive, int statusCode, string localizedDescription, bool isEmpty)
        {
            Alive = alive;
            StatusCode = statusCode;
            LocalizedDescription = localizedDescription;
            IsEmpty = isEmpty;
        }

        public static SentinelStatus EmptySentinelStatus => 
            new SentinelStatus(
                true, 
                -1, 
                string.Empty, 
                true
            );


        private bool IsEmpty { get; }

        public bool Alive { get; }
        public int StatusCode { get; }
        public string LocalizedDescription { get; }

        /// <summary>
        /// The description is ignored, so (true, 3, "x") equals (true, 3, "y"). Real and empty
        /// statuses differ through IsEmpty.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is SentinelStatus status)
            {
                return Alive == status.Alive && StatusCode == status.StatusCode && IsEmpty == status.IsEmpty;
            }

            return false;
        }

        /// <summary>
        /// Hashes the same three fields Equals compares, keeping equal values in the same hash
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 1478861460;
            hashCode = hashCode * -1521134295 + IsEmpty.GetHashCode();
            hashCode = hashCode * -1521134295 + Alive.GetHashCode();
            hashCode = hashCode * -1521134295 + StatusCode.GetHashCode();
            return hashCode;
        }
    }
}
