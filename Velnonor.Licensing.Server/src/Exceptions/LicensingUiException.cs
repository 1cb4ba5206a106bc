/*
 * Exception that can carry a success flag and a UI status value alongside its message and inner
 * exception.
 */
using System;
using Velnonor.Licensing.Service.Library.Common;

namespace Velnonor.Licensing.Server.Exceptions
{
    class LicensingUiException : Exception
    {
        public bool IsSuccess { get; }
        public UiStatusEnum UiStatus { get; }

        public LicensingUiException() { }
        public LicensingUiException(string message) : base(message) { }
        public LicensingUiException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Only this constructor sets IsSuccess and UiStatus; the other three leave them at false
        /// and the enum's zero value. Here innerException comes before message.
        /// </summary>
        public LicensingUiException(bool isSuccess, UiStatusEnum uiStatus, Exception innerException, string message) : base(message, innerException)
        {
            IsSuccess = isSuccess;

            UiStatus = uiStatus;
        }
    }
}
