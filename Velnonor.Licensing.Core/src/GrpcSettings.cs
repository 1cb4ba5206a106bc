/*
 * Fixed gRPC port numbers for the server and for the background app, read-only once the class is
 * initialized.
 */
namespace Velnonor.Licensing.Core
{
    public static class GrpcSettings
    {
        public static readonly int ServerPort = 4550;
        public static readonly int BackgroundAppPort = 4551;
    }
}
