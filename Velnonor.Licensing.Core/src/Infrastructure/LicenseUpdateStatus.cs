/*
 * Progress state of a license update, from ready through queued to updating.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public enum LicenseUpdateStatus
    {
        Ready,
        Queued,
        Updating
    }
}
