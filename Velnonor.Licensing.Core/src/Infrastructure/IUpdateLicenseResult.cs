/*
 * Outcome of a license update, giving a message, a categorized status, an acknowledgement string,
 * a success flag and a numeric status.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public interface IUpdateLicenseResult
    {
        string Message { get; }
        LicenseUpdateResultStatus UpdateStatus { get; }
        string UpdateAcknowledge { get; }
        bool Success { get; }
        int Status { get; }
    }

    public enum LicenseUpdateResultStatus
    {
        UpdateApplied,
        NoUpdates,
        Error,
        NotSupported,        
        RemoteNotUpdatable 
    }
}
