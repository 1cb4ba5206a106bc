// Stand-in for the Sentinel Admin API's status codes (SafeNet.Sentinel, not served). The callers use
// two spellings of the network error and HASP_-style names for three codes.
namespace SafeNet.Sentinel
{
    public enum AdminStatus
    {
        StatusOk = 0,
        HASP_STATUS_OK = StatusOk,
        InsufMem,
        InvalidContext,
        LmNotFound,
        LmTooOld,
        BadParameters,
        LocalNetWorkError,
        LocalNetworkError = LocalNetWorkError,
        CannotReadFile,
        ScopeError,
        PasswordRequired,
        CannotSetPassword,
        UpdateError,
        LocalOnly,
        BadValue,
        ReadOnly,
        ElementUndefined,
        InvalidPointer,
        NoIntegratedLm,
        ResultTooBig,
        ScopeResultsEmpty,
        InvalidVendorCode,
        UnknownVendorCode,
        DotNetDllBroken,
        ConnectMissing,
        HASP_NOT_IMPL,
        HASP_CONTACT_SERVER
    }
}
