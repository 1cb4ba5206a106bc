/*
 * Read-only outcome of a license update: success flag, message and acknowledgement text.
 */
namespace Velnonor.Licensing.Core
{
    public interface IUpdateLicenseResult
    {
        string Message { get; }

        bool Success { get; }

        string UpdateAcknowledge { get; }
    }
}
