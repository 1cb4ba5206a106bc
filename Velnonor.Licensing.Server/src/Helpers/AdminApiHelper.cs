using Velnonor.Licensing.I18n.Properties;
using SafeNet.Sentinel;
using Velnonor.Licensing.Service.Library.AppToServer;

namespace Velnonor.Licensing.Server.Helpers
{
    /// <summary>
    /// Provides a helper method to translate <see cref="AdminStatus"/> to strings
    /// </summary>
    public static class AdminApiHelper
    {
        /// <summary>
        /// Translates <see cref="AdminStatus"/> into a readable format
        /// </summary>
        /// <param name="statusCode">AdminApi status code</param>
        /// <returns>Status code as a string</returns>
        public static string StatusCodeToString(AdminStatus statusCode) => statusCode switch
        {
            AdminStatus.StatusOk => Resources.AdminStatus_StatusOk,
            AdminStatus.InsufMem => Resources.AdminStatus_InsufMem,
            AdminStatus.InvalidContext => Resources.AdminStatus_InvalidContext,
            AdminStatus.LmNotFound => Resources.AdminStatus_LmNotFound,
            AdminStatus.LmTooOld => Resources.AdminStatus_LmTooOld,
            AdminStatus.BadParameters => Resources.AdminStatus_BadParameters,
            AdminStatus.LocalNetworkError => Resources.AdminStatus_LocalNetWorkError,
            AdminStatus.CannotReadFile => Resources.AdminStatus_CannotReadFile,
            AdminStatus.ScopeError => Resources.AdminStatus_ScopeError,
            AdminStatus.PasswordRequired => Resources.AdminStatus_PasswordRequired,
            AdminStatus.CannotSetPassword => Resources.AdminStatus_CannotSetPassword,
            AdminStatus.UpdateError => Resources.AdminStatus_UpdateError,
            AdminStatus.LocalOnly => Resources.AdminStatus_LocalOnly,
            AdminStatus.BadValue => Resources.AdminStatus_BadValue,
            AdminStatus.ReadOnly => Resources.AdminStatus_ReadOnly,
            AdminStatus.ElementUndefined => Resources.AdminStatus_ElementUndefined,
            AdminStatus.InvalidPointer => Resources.AdminStatus_InvalidPointer,
            AdminStatus.NoIntegratedLm => Resources.AdminStatus_NoIntegratedLm,
            AdminStatus.ResultTooBig => Resources.AdminStatus_ResultTooBig,
            AdminStatus.ScopeResultsEmpty => Resources.AdminStatus_ScopeResultsEmpty,
            AdminStatus.InvalidVendorCode => Resources.AdminStatus_InvalidVendorCode,
            AdminStatus.UnknownVendorCode => Resources.AdminStatus_UnknownVendorCode,
            AdminStatus.ConnectMissing => Resources.AdminStatus_ConnectMissing,
            AdminStatus.DotNetDllBroken => Resources.AdminStatus_DotNetDllBroken,
            _ => string.Empty
        };

        /// <summary>
        /// Translates <see cref="AdminStatus"/> into the reply's <see cref="ResultCodes"/>; a status
        /// with no code of its own keeps its number, so it still reads as an error.
        /// </summary>
        public static ResultCodes ToResultCode(AdminStatus statusCode) => statusCode switch
        {
            AdminStatus.StatusOk => ResultCodes.Success,
            AdminStatus.LmNotFound => ResultCodes.HaspLmNotFound,
            AdminStatus.LmTooOld => ResultCodes.HaspLmTooOld,
            AdminStatus.PasswordRequired => ResultCodes.HaspPasswordRequired,
            _ => (ResultCodes)statusCode
        };
    }
}
