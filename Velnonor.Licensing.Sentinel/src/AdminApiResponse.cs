/*
 * Pairs a Sentinel admin status with a typed payload. FromStatus builds a boolean response whose
 * payload is true only when the status is StatusOk.
 */
using SafeNet.Sentinel;

namespace Velnonor.Licensing.Sentinel
{
    public class AdminApiResponse<T>
    {
        public AdminStatus Status { get; private set; }
        public T Data { get; private set; }

        public AdminApiResponse(AdminStatus status, T data)
        {
            Status = status;
            Data = data;
        }

        public static AdminApiResponse<bool> FromStatus(AdminStatus status)
        {
            return new AdminApiResponse<bool>(status, status == AdminStatus.StatusOk);
        }
    }
}
