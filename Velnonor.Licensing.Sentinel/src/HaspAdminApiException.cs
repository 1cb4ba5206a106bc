/*
 * Exception that keeps the Sentinel admin status next to its message, so a catcher can inspect the
 * failing code.
 */
using SafeNet.Sentinel;
using System;

namespace Velnonor.Licensing.Sentinel
{
    public class HaspAdminApiException : Exception
    {
        public AdminStatus Status { get; }

        public HaspAdminApiException(string message, AdminStatus status) : base(message)
        {
            Status = status;
        }
    }
}
