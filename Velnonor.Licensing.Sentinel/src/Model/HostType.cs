/*
 * Host kinds None, Sl and Hl; None is the default.
 */
namespace Velnonor.Licensing.Sentinel.Model
{
    public enum HostType
    {
        None,
        Sl,
        Hl
    }
}
