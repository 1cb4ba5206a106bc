/*
 * Immutable implementation of IUpdateLicenseResult whose three values are set once by the
 * constructor and never change.
 */
namespace Velnonor.Licensing.Core
{
    public class UpdateLicenseResult : IUpdateLicenseResult
    {
        public UpdateLicenseResult(bool success, string updateAcknowledge, string message)
        {
            Success = success;
            UpdateAcknowledge = updateAcknowledge;
            Message = message;
        }

        public bool Success { get; }

        public string UpdateAcknowledge { get; }

        public string Message { get; }
    }
}
