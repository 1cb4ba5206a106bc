/*
 * Immutable outcome of a license update, set once in the constructor.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public class UpdateLicenseResult : IUpdateLicenseResult
    {
        public bool Success
        {
            get
            {
                // Every status other than Error counts as success. Status exposes the same value
                // as its underlying integer.
                return UpdateStatus != LicenseUpdateResultStatus.Error;
            }
        }

        public string UpdateAcknowledge { get; }

        public string Message { get; }

        public LicenseUpdateResultStatus UpdateStatus { get; }

        public int Status => (int)UpdateStatus;

        public UpdateLicenseResult(LicenseUpdateResultStatus status, string updateAcknowledge, string message)
        {
            UpdateStatus = status;
            UpdateAcknowledge = updateAcknowledge;
            Message = message;
        }
    }
}
