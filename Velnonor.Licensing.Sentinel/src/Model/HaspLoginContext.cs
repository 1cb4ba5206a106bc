using Aladdin.HASP;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Defines a login context.
    /// </summary>
    internal class HaspLoginContext
    {
        /// <summary>
        /// The session <see cref="Hasp"/> of the login.
        /// </summary>
        public Hasp Session { get; set; }

        /// <summary>
        /// Gives the status of the login.
        /// </summary>
        public HaspStatus Status { get; set; }
    }
}
