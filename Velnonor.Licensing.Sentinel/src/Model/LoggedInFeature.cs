using System;
using Aladdin.HASP;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Represents a feature which is permitted to use and which authentication was successful.
    /// </summary>
    public class LoggedInFeature : IDisposable
    {
        /// <summary>
        /// <see cref="Hasp"/> object from Sentinel SDK. Represents the connection and authentication.
        /// </summary>
        private readonly Hasp _session;
        /// <summary>
        /// The id of the product in which the feature resides.
        /// </summary>
        public int ProductId { get; }
        /// <summary>
        /// The id of the feature.
        /// </summary>
        public int FeatureId => _session.Feature.FeatureId;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="productId">Id of the corresponding product.</param>
        /// <param name="session">The session object.</param>
        public LoggedInFeature(int productId, Hasp session)
        {
            ProductId = productId;
            _session = session;
        }

        /// <summary>
        /// Logs out the feature.
        /// </summary>
        /// <returns>True if the operation was successful, otherwise false.</returns>
        public bool Logout()
        {
            // Only StatusOk counts as success. Any other status, including one for an already
            // logged-out session, returns false.
            return _session.Logout() == HaspStatus.StatusOk;
        }

        /// <summary>
        /// Checks whether this instance is usable.
        /// </summary>
        public bool IsLoggedIn()
        {
            // IsLoggedIn on the session alone is not enough. A one-byte read from the read-write
            // file also talks to the key, so a lost or expired license shows up as false.
            if (!_session.IsLoggedIn())
                return false;

            // This read is also the operation that KeepAlive on LoggedInProduct relies on to touch
            // every session.
            var haspFile = _session.GetFile(HaspFileId.ReadWrite);
            byte[] buffer = new byte[1];

            return haspFile.Read(buffer, 0, buffer.Length) == HaspStatus.StatusOk;
        }

        /// <summary>
        /// Logs out.
        /// </summary>
        public void Dispose()
        {
            // The logout status is ignored here, so disposing never throws or reports a failed
            // logout.
            _session.Logout();
        }
    }
}
