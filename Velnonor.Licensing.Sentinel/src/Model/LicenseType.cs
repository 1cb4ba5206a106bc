/*
 * License kinds; ModelHelper produces only Perpetual, Trial and ExpirationDate.
 */
namespace Velnonor.Licensing.Sentinel.Model
{
    public enum LicenseType
    {
        None,
        Perpetual,
        TimePeriod,
        Trial,
        ExecutionCount,
        ExpirationDate
    }
}
