/*
 * Pairs an admin API status with a payload of any type T.
 */
namespace Velnonor.Licensing.Core
{
    public class AdminApiResponse<T>
    {
        public AdminApiStatus Status { get; set; }
        public T Data { get; set; }
    }
}
