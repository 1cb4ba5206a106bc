/*
 * Declares enums for server-to-app messages about license update progress, message severity,
 * progress reports and progress display style.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velnonor.Licensing.Service.Library.ServerToApp {
  #region Enums
  /// <summary>
  /// These share the LICENSE_STATUS_ prefix of LicenseStatusEnum but are separate values: 1 here is
  /// an update queued, while 1 there means valid.
  /// </summary>
  public enum LicenseUpdateStatusEnum {
    [pbr::OriginalName("LICENSE_STATUS_READY")] LicenseStatusReady = 0,
    [pbr::OriginalName("LICENSE_STATUS_UPDATE_QUEUED")] LicenseStatusUpdateQueued = 1,
    [pbr::OriginalName("LICENSE_STATUS_UPDATING")] LicenseStatusUpdating = 2,
  }

  /// <summary>
  /// MessageInfo is zero, so a message with no type set reads as informational.
  /// </summary>
  public enum MessageType {
    [pbr::OriginalName("MESSAGE_INFO")] MessageInfo = 0,
    [pbr::OriginalName("MESSAGE_ERROR")] MessageError = 1,
    [pbr::OriginalName("MESSAGE_QUESTION")] MessageQuestion = 2,
    [pbr::OriginalName("MESSAGE_WARNING")] MessageWarning = 3,
  }

  public enum ProgressMessageType {
    [pbr::OriginalName("PROGRESS_TYPE_NONE")] ProgressTypeNone = 0,
    [pbr::OriginalName("PROGRESS_TYPE_INFO")] ProgressTypeInfo = 1,
    [pbr::OriginalName("PROGRESS_TYPE_ERROR")] ProgressTypeError = 2,
  }

  public enum ProgressReportStatus {
    /// <summary>
    /// ProgressError is zero, so a report whose status is unset reads as an error rather than
    /// success.
    /// </summary>
    [pbr::OriginalName("PROGRESS_ERROR")] ProgressError = 0,
    [pbr::OriginalName("PROGRESS_OK")] ProgressOk = 1,
    [pbr::OriginalName("PROGRESS_UUID_NOT_FOUND")] ProgressUuidNotFound = 2,
    [pbr::OriginalName("PROGRESS_WRONG_UUID_WINDOW")] ProgressWrongUuidWindow = 3,
  }

  /// <summary>
  /// The C# names drop the PROGRESS_STYLE_ prefix that the OriginalName wire names keep.
  /// </summary>
  public enum ProgressStyle {
    [pbr::OriginalName("PROGRESS_STYLE_GENERIC")] Generic = 0,
    [pbr::OriginalName("PROGRESS_STYLE_WIZARD")] Wizard = 1,
  }

  #endregion

}

#endregion Designer generated code
