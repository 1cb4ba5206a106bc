/*
 * Kinds of license model; Unknown is the default, zero.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public enum LicenseModelType
    {
        Unknown,
        Perpetual,
        Execution,
        ExpirationDate,
        TimePeriod
    }
}
