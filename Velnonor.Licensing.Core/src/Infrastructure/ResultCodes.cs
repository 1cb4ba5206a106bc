/*
 * Internal names for numeric result codes, where zero means success.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
    internal enum ResultCodes
    {
        Success = 0,
        HaspLmNotFound = 6002,
        HaspLmTooOld = 6003,
        HaspPasswordRequired = 6008
    }
}
