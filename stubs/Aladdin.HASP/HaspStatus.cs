// Stand-in for the Sentinel LDK runtime's status codes (Aladdin.HASP, not served). The callers use
// two naming styles for the same codes; the numbers follow the HASPSTATUS_<n> texts of
// Velnonor.Licensing.Sentinel's resources.
namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk = 0,
        HASP_STATUS_OK = StatusOk,
        HaspNotFound = 2,
        HASP_CONTAINER_NOT_FOUND = HaspNotFound,
        TooOldLM = 6,
        KeyIdNotFound = 14,
        RemoteCommErr = 25,
        HASP_REMOTE_COMM_ERR = RemoteCommErr,
        InvalidXmlScope = 28,
        InvalidParameter = 30,
        InvalidHandle = 39,
        UpdateAlreadyAdded = 85,
        HASP_UPDATE_ALREADY_ADDED = UpdateAlreadyAdded,
        InvalidUpdateData = 400,
        UnknownVcode = 650,
        HASP_UNKNOWN_VCODE = UnknownVcode,
        InvalidDetachAction = 700,
        HASP_INV_DETACH_ACTION = InvalidDetachAction,
        InvalidRecipient = 701,
        HASP_INV_RECIPIENT = InvalidRecipient
    }
}
