// Stand-in for the Sentinel LDK runtime's key memory files (Aladdin.HASP, not served): a file is
// read through the login session of its Hasp, and no session is ever open here.
namespace Aladdin.HASP
{
    public enum HaspFileId
    {
        ReadWrite
    }

    public class HaspFile
    {
        internal HaspFile(HaspFileId fileId)
        {
            FileId = fileId;
        }

        public HaspFileId FileId { get; }

        public HaspStatus Read(byte[] buffer, int offset, int length)
        {
            return HaspStatus.InvalidHandle;
        }
    }
}
