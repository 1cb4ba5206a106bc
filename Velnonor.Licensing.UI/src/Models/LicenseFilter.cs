/*
 * Lists the categories by which licenses can be filtered, starting with All.
 */
namespace Velnonor.Licensing.UI.Models;

public enum LicenseFilter
{
    All,
    Trial,
    Perpetual,
    ExpirationDate,
    Network,
    Transfer
}
