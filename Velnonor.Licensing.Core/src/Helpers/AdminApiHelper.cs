/*
 * Turns an AdminApiStatus code into user-facing text taken from the Resources class in the I18n
 * project, so the wording lives there rather than in code. Each listed status maps to the resource
 * whose name ends with the same member name, which makes the mapping easy to check against the
 * enum.
 */
using Velnonor.Licensing.I18n.Properties;

namespace Velnonor.Licensing.Core.Helpers
{
    public static class AdminApiHelper
    {
        /// <summary>
        /// Returns the resource text for a known status. Any value without a case falls through to
        /// an empty string rather than throwing, and this includes an integer cast to
        /// AdminApiStatus that names no member. Callers should treat an empty result as no
        /// description available.
        /// </summary>
        public static string StatusCodeToString(AdminApiStatus statusCode)
        {
            switch (statusCode)
            {
                // Adding a member to AdminApiStatus needs a matching case here and a matching
                // resource; otherwise its text silently becomes empty.
                case AdminApiStatus.StatusOk:
                    return Resources.AdminStatus_StatusOk;
                case AdminApiStatus.InsufMem:
                    return Resources.AdminStatus_InsufMem;
                case AdminApiStatus.InvalidContext:
                    return Resources.AdminStatus_InvalidContext;
                case AdminApiStatus.LmNotFound:
                    return Resources.AdminStatus_LmNotFound;
                case AdminApiStatus.LmTooOld:
                    return Resources.AdminStatus_LmTooOld;
                case AdminApiStatus.BadParameters:
                    return Resources.AdminStatus_BadParameters;
                case AdminApiStatus.LocalNetWorkError:
                    return Resources.AdminStatus_LocalNetWorkError;
                case AdminApiStatus.CannotReadFile:
                    return Resources.AdminStatus_CannotReadFile;
                case AdminApiStatus.ScopeError:
                    return Resources.AdminStatus_ScopeError;
                case AdminApiStatus.PasswordRequired:
                    return Resources.AdminStatus_PasswordRequired;
                case AdminApiStatus.CannotSetPassword:
                    return Resources.AdminStatus_CannotSetPassword;
                case AdminApiStatus.UpdateError:
                    return Resources.AdminStatus_UpdateError;
                case AdminApiStatus.LocalOnly:
                    return Resources.AdminStatus_LocalOnly;
                case AdminApiStatus.BadValue:
                    return Resources.AdminStatus_BadValue;
                case AdminApiStatus.ReadOnly:
                    return Resources.AdminStatus_ReadOnly;
                case AdminApiStatus.ElementUndefined:
                    return Resources.AdminStatus_ElementUndefined;
                case AdminApiStatus.InvalidPointer:
                    return Resources.AdminStatus_InvalidPointer;
                case AdminApiStatus.NoIntegratedLm:
                    return Resources.AdminStatus_NoIntegratedLm;
                case AdminApiStatus.ResultTooBig:
                    return Resources.AdminStatus_ResultTooBig;
                case AdminApiStatus.ScopeResultsEmpty:
                    return Resources.AdminStatus_ScopeResultsEmpty;
                case AdminApiStatus.InvalidVendorCode:
                    return Resources.AdminStatus_InvalidVendorCode;
                case AdminApiStatus.UnknownVendorCode:
                    return Resources.AdminStatus_UnknownVendorCode;
                case AdminApiStatus.ConnectMissing:
                    return Resources.AdminStatus_ConnectMissing;
                case AdminApiStatus.DotNetDllBroken:
                    return Resources.AdminStatus_DotNetDllBroken;
                // Empty string, not null, so the result can be concatenated or displayed without a
                // null check.
                default:
                    return string.Empty;
            }
        }
    }
}
