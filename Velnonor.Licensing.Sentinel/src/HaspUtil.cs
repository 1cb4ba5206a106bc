/*
 * Extension that probes a HASP session by reading one byte from its read-write file; the byte is
 * discarded and only the read status is returned.
 */
using Aladdin.HASP;

namespace Velnonor.Licensing.Sentinel
{
    internal static class HaspUtil
    {
        internal static HaspStatus GetSessionStatus(this Hasp session)
        {
            var statusFile = session.GetFile(HaspFileId.ReadWrite);
            byte[] buffer = new byte[1];
            return statusFile.Read(buffer, 0, buffer.Length);
        }
    }
}
