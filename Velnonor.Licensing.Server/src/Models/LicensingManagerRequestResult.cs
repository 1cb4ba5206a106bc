using System;
using Velnonor.Licensing.Service.Library.Common;

namespace Velnonor.Licensing.Server.Models;

/// <summary>
/// Outcome of a request to the manager UI; a failure built from an exception carries a default
/// result with UiStatus RunningOrNotNeeded, so IsSuccess must be checked first.
/// </summary>
internal class LicensingManagerRequestResult<T>
{
    public bool IsSuccess { get; }
    public UiStatusEnum UiStatus { get; }
    public T Result { get; }
    public Exception? Error { get; }

    public LicensingManagerRequestResult(T result) : this(true, result, UiStatusEnum.RunningOrNotNeeded)
    {
    }

    public LicensingManagerRequestResult(T result, UiStatusEnum uiStatus) : this(true, result, uiStatus)
    {
    }

    public LicensingManagerRequestResult(Exception? error) : this(false, default, UiStatusEnum.RunningOrNotNeeded, error)
    {
    }

    /// <summary>
    /// With no arguments this yields a failed result with default values and no error.
    /// </summary>
    public LicensingManagerRequestResult(bool isSuccess = false, T result = default, UiStatusEnum uiStatus = default,
        Exception? error = null)
    {
        IsSuccess = isSuccess;
        Result = result;
        UiStatus = uiStatus;
        Error = error;
    }
}
