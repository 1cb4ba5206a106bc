/*
 * Access levels passed to EnableAccessFromRemoteClient: NoOne, Secure, Split, Anyone.
 */
namespace Velnonor.Licensing.Sentinel.Model
{
    public enum RemoteAccess
    {
        NoOne,
        Secure,
        Split,
        Anyone 
    }
}
