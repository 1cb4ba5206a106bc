namespace Velnonor.Licensing.Core
{
    /// <summary>
    /// Status of a Sentinel Admin API call, member for member and value for value as the
    /// Admin API's own AdminStatus, so a status converts by casting its number.
    /// </summary>
    public enum AdminApiStatus
    {
        StatusOk = 0,
        InsufMem,
        InvalidContext,
        LmNotFound,
        LmTooOld,
        BadParameters,
        LocalNetWorkError,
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
        ConnectMissing
    }
}
