/*
 * Declares three enum states, None, Queued and Updating, which take the implicit values 0, 1 and 2
 * in that order.
 */
namespace Velnonor.Licensing.Server.Infrastructure
{
    public enum UpdateManagerLicenseStatus
    {
        None,
        Queued,
        Updating
    }
}
