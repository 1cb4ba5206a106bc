/*
 * Tags a progress message as none, informational or an error.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    public enum ProgressMessageType
    {
        None,
        Info,
        Error,
    }
}
