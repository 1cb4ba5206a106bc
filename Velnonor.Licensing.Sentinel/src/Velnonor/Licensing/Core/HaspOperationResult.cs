/*
 * Adds to the license-update result the HaspStatus from an Aladdin HASP call, so callers can
 * inspect it.
 */
using Aladdin.HASP;

namespace Velnonor.Licensing.Core
{
    public class HaspOperationResult : Infrastructure.UpdateLicenseResult
    {
        public HaspOperationResult(Infrastructure.LicenseUpdateStatus status, string updateAcknowledge, string message, HaspStatus haspStatus) : base(status, updateAcknowledge, message)
        {
            ResponseStatus = haspStatus;
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public HaspStatus ResponseStatus { get; }
    }
}
