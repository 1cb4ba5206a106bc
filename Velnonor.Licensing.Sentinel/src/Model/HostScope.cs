/*
 * Where a host sits: None, Local or Remote; None is the default.
 */
namespace Velnonor.Licensing.Sentinel.Model
{
    public enum HostScope
    {
        None,
        Local,
        Remote
    }
}
