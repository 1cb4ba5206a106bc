/*
 * Classifies a license expiry as unknown, valid, near expiry or expired.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public enum ExpirationDateStatus
    {
        Unknown,
        Ok,
        AboutToExpire,
        Expired
    }
}
