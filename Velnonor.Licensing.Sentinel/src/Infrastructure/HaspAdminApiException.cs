/*
 * Exception that keeps a SafeNet Sentinel AdminStatus code beside its message for callers to
 * inspect.
 */
namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    using System;
    using SafeNet.Sentinel;

    public class HaspAdminApiException : Exception
    {
        public HaspAdminApiException(string message, AdminStatus status)
            : base(message)
        {
            Status = status;
        }

        public AdminStatus Status { get; }
    }
}
