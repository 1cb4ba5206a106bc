/*
 * Immutable snapshot of a driver: whether it is alive, a status code with its localized
 * description, and whether licenses are initialized. A private IsEmpty flag tells the placeholder
 * apart from a real status, because the public constructor always sets it to false. Equality and
 * the hash use every field except the description, so two statuses that differ only in wording
 * compare equal.
 */
using Velnonor.Licensing.Core.Helpers;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public readonly struct DriverStatus
    {
        public DriverStatus(bool alive, int statusCode, string localizedDescription, bool areLicensesInitialized)
            : this(alive, statusCode, localizedDescription, false, areLicensesInitialized)
        { }

        /// <summary>
        /// This is the only way to set isEmpty, and only EmptyDriverStatus passes true.
        /// </summary>
        private DriverStatus(bool alive, int statusCode, string localizedDescription, bool isEmpty, bool areLicensesInitialized)
        {
            Alive = alive;
            StatusCode = statusCode;
            LocalizedDescription = localizedDescription;
            IsEmpty = isEmpty;
            AreLicensesInitialized = areLicensesInitialized;
        }

        /// <summary>
        /// Gives a new instance on each read. It is alive, has code -1, empty text, is flagged
        /// empty and has licenses uninitialized, and it equals every other placeholder.
        /// </summary>
        public static DriverStatus EmptyDriverStatus => new DriverStatus(true, -1, string.Empty, true, false);

        private bool IsEmpty { get; }

        public bool Alive { get; }

        public int StatusCode { get; }

        public string LocalizedDescription { get; }

        public bool AreLicensesInitialized { get; }

        public override bool Equals(object obj)
        {
            return obj is DriverStatus status &&
                   Alive == status.Alive &&
                   StatusCode == status.StatusCode &&
                   IsEmpty == status.IsEmpty &&
                   AreLicensesInitialized == status.AreLicensesInitialized;
        }

        public override int GetHashCode()
        {
            // Mixes in the same four fields that Equals compares, so equal statuses get equal
            // hashes.
            var hashCode = 1478861460;
            hashCode = hashCode * -1521134295 + IsEmpty.GetHashCode();
            hashCode = hashCode * -1521134295 + Alive.GetHashCode();
            hashCode = hashCode * -1521134295 + StatusCode.GetHashCode();
            hashCode = hashCode * -1521134295 + AreLicensesInitialized.GetHashCode();
            return hashCode;
        }
    }
}
