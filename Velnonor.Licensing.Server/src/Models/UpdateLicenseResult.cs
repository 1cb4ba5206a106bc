/*
 * Immutable outcome of a license update. The status is exposed both as the enum and as its integer
 * value, and Success is derived from it, so any non-Error status reports success whatever the
 * message says.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Server.Models;

public class UpdateLicenseResult : IUpdateLicenseResult
{
    /// <summary>
    /// Every status except Error counts as success.
    /// </summary>
    public bool Success => UpdateStatus != LicenseUpdateResultStatus.Error;
    public string UpdateAcknowledge { get; }
    public string Message { get; }
    public LicenseUpdateResultStatus UpdateStatus { get; }
    /// <summary>
    /// The enum's underlying integer, so its value follows the enum's declared values.
    /// </summary>
    public int Status => (int)UpdateStatus;

    public UpdateLicenseResult(LicenseUpdateResultStatus status, string updateAcknowledge, string message)
    {
        UpdateStatus = status;
        UpdateAcknowledge = updateAcknowledge;
        Message = message;
    }
}
