/*
 * Result types for HASP calls. HaspOperationResult reports a license update outcome through
 * IUpdateLicenseResult, and HaspStatusResult pairs a raw HaspStatus with the string a call
 * produced.
 */
using Velnonor.Licensing.Core.Infrastructure;
using Aladdin.HASP;

namespace Velnonor.Licensing.Sentinel
{
    public class HaspOperationResult : IUpdateLicenseResult
    {
        /// <summary>
        /// Success is true for every update status except Error, whatever ResponseStatus holds.
        /// </summary>
        public bool Success => this.UpdateStatus != LicenseUpdateResultStatus.Error;
        public string UpdateAcknowledge { get; }
        public string Message { get; }
        public LicenseUpdateResultStatus UpdateStatus { get; }
        public HaspStatus ResponseStatus { get; }
        /// <summary>
        /// Exposes ResponseStatus as its numeric enum value for callers that work with plain ints.
        /// </summary>
        public int Status => (int)ResponseStatus;

        public HaspOperationResult(LicenseUpdateResultStatus status, string updateAcknowledge, string message, HaspStatus haspStatus)
        {
            UpdateStatus = status;
            UpdateAcknowledge = updateAcknowledge;
            Message = message;
            ResponseStatus = haspStatus;
        }
    }

    public struct HaspStatusResult
    {
        public HaspStatus Status { get; }

        public string Result { get; }

        public HaspStatusResult(HaspStatus status, string result)
        {
            Status = status;
            Result = result;
        }
    }
}
