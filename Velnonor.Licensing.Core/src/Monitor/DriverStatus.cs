/*
 * Immutable snapshot of a driver's state: alive flag, status code, description text and whether
 * licenses are initialized. A hidden IsEmpty marker separates the placeholder value from real
 * readings, and equality skips the text.
 */
namespace Velnonor.Licensing.Core.Monitor
{
    public readonly struct DriverStatus
    {
        /// <summary>
        /// Public construction always clears IsEmpty, so only EmptyDriverStatus produces an empty
        /// value.
        /// </summary>
        public DriverStatus(bool alive, int statusCode, string localizedDescription, bool areLicensesInitialized) : this(alive, statusCode, localizedDescription, false, areLicensesInitialized)
        {
        }

        private DriverStatus(bool alive, int statusCode, string localizedDescription, bool isEmpty, bool areLicensesInitialized)
        {
            Alive = alive;
            StatusCode = statusCode;
            LocalizedDescription = localizedDescription;
            IsEmpty = isEmpty;
            AreLicensesInitialized = areLicensesInitialized;
        }

        /// <summary>
        /// A new value on each read: alive, status code 0, empty text, licenses not initialized,
        /// IsEmpty set. It compares equal to other empty statuses only, never to a real status.
        /// </summary>
        public static DriverStatus EmptyDriverStatus =>
            new DriverStatus(
                true,
                0,
                string.Empty,
                true,
                false
            );

        /// <summary>
        /// Private, so callers cannot read it, but it still takes part in Equals and GetHashCode.
        /// </summary>
        private bool IsEmpty { get; }

        public bool Alive { get; }

        public int StatusCode { get; }

        public string LocalizedDescription { get; }

        public bool AreLicensesInitialized { get; }

        /// <summary>
        /// LocalizedDescription is ignored. For example, (true, 5, "a", true) equals (true, 5, "b",
        /// true), which keeps comparisons stable when only the wording changes.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DriverStatus status)
            {
                return Alive == status.Alive && StatusCode == status.StatusCode && IsEmpty == status.IsEmpty && AreLicensesInitialized == status.AreLicensesInitialized;
            }
            return false;
        }

        /// <summary>
        /// Hashes exactly the fields Equals compares, so equal statuses share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 1478861460;
            hashCode = hashCode * -1521134295 + IsEmpty.GetHashCode();
            hashCode = hashCode * -1521134295 + Alive.GetHashCode();
            hashCode = hashCode * -1521134295 + StatusCode.GetHashCode();
            hashCode = hashCode * -1521134295 + AreLicensesInitialized.GetHashCode();
            return hashCode;
        }
    }
}
