/*
 * Holds enums shared by both directions of the licensing API, covering page choice, license and
 * login conditions, update outcomes and vendor. Binary messages carry only each member's number,
 * and its OriginalName is the protobuf text name. Changing a number breaks peers that still use
 * the other number, while renaming a C# member does not.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velnonor.Licensing.Service.Library.Common {
  #region Enums
  /// <summary>
  /// AppPageHomepage is zero, so a message that leaves the page unset selects the homepage.
  /// </summary>
  public enum AppPageEnum {
    [pbr::OriginalName("APP_PAGE_HOMEPAGE")] AppPageHomepage = 0,
    [pbr::OriginalName("APP_PAGE_LICENSES")] AppPageLicenses = 1,
    [pbr::OriginalName("APP_PAGE_ACTIVATION")] AppPageActivation = 2,
    [pbr::OriginalName("APP_PAGE_TRANSFER")] AppPageTransfer = 3,
  }

  /// <summary>
  /// FeatureLoginNone, at zero, is what an unset result reads as, and it differs from success at 1,
  /// so the default must not be taken as a login.
  /// </summary>
  public enum FeatureLoginEnum {
    [pbr::OriginalName("FEATURE_LOGIN_NONE")] FeatureLoginNone = 0,
    [pbr::OriginalName("FEATURE_LOGIN_SUCCESS")] FeatureLoginSuccess = 1,
    [pbr::OriginalName("FEATURE_LOGIN_NOTFOUND")] FeatureLoginNotfound = 2,
    [pbr::OriginalName("FEATURE_LOGIN_EXPIRED")] FeatureLoginExpired = 3,
    [pbr::OriginalName("FEATURE_LOGIN_CONCURRENCYFULL")] FeatureLoginConcurrencyfull = 4,
    [pbr::OriginalName("FEATURE_LOGIN_TRIALNOTSTARTED")] FeatureLoginTrialnotstarted = 5,
  }

  /// <summary>
  /// State and LicenseStatusEnum are separate types with different numbering, so a value of one
  /// must not be cast to the other: 3 means expired here but no license in the status enum.
  /// </summary>
  public enum LicenseStateEnum {
    [pbr::OriginalName("LICENSE_STATE_NONE")] LicenseStateNone = 0,
    [pbr::OriginalName("LICENSE_STATE_NOTSTARTED")] LicenseStateNotstarted = 1,
    [pbr::OriginalName("LICENSE_STATE_STARTED")] LicenseStateStarted = 2,
    [pbr::OriginalName("LICENSE_STATE_EXPIRED")] LicenseStateExpired = 3,
  }

  /// <summary>
  /// Only 1 is LicenseStatusValid, and 2 through 7 are other outcomes, so a usability check
  /// compares against LicenseStatusValid.
  /// </summary>
  public enum LicenseStatusEnum {
    [pbr::OriginalName("LICENSE_STATUS_NONE")] LicenseStatusNone = 0,
    [pbr::OriginalName("LICENSE_STATUS_VALID")] LicenseStatusValid = 1,
    [pbr::OriginalName("LICENSE_STATUS_INVALID")] LicenseStatusInvalid = 2,
    [pbr::OriginalName("LICENSE_STATUS_INVALID_NO_LICENSE")] LicenseStatusInvalidNoLicense = 3,
    [pbr::OriginalName("LICENSE_STATUS_INVALID_NO_AVAILABLE_LICENSES")] LicenseStatusInvalidNoAvailableLicenses = 4,
    [pbr::OriginalName("LICENSE_STATUS_INVALID_NOT_STARTED")] LicenseStatusInvalidNotStarted = 5,
    [pbr::OriginalName("LICENSE_STATUS_INVALID_EXPIRED")] LicenseStatusInvalidExpired = 6,
    [pbr::OriginalName("LICENSE_STATUS_OUTDATED_LICENSE_MANAGER")] LicenseStatusOutdatedLicenseManager = 7,
  }

  public enum LicenseTypeEnum {
    [pbr::OriginalName("LICENSE_TYPE_NONE")] LicenseTypeNone = 0,
    [pbr::OriginalName("LICENSE_TYPE_PERPETUAL")] LicenseTypePerpetual = 1,
    [pbr::OriginalName("LICENSE_TYPE_TIMEPERIOD")] LicenseTypeTimeperiod = 2,
    [pbr::OriginalName("LICENSE_TYPE_TRIAL")] LicenseTypeTrial = 3,
    [pbr::OriginalName("LICENSE_TYPE_EXECUTIONCOUNT")] LicenseTypeExecutioncount = 4,
    [pbr::OriginalName("LICENSE_TYPE_EXPIRATIONDATE")] LicenseTypeExpirationdate = 5,
  }

  public enum LoginStateEnum {
    [pbr::OriginalName("NOT_LOGGED_IN")] NotLoggedIn = 0,
    [pbr::OriginalName("PARTIALLY_LOGGED_IN")] PartiallyLoggedIn = 1,
    [pbr::OriginalName("LOGGED_IN")] LoggedIn = 2,
  }

  /// <summary>
  /// Zero covers both a running UI and one that is not needed, so an unset field cannot tell these
  /// apart.
  /// </summary>
  public enum UiStatusEnum {
    [pbr::OriginalName("RUNNING_OR_NOT_NEEDED")] RunningOrNotNeeded = 0,
    [pbr::OriginalName("NOT_RUNNING")] NotRunning = 1,
  }

  /// <summary>
  /// UpdateApplied is zero, so an unset update result reads as applied.
  /// </summary>
  public enum UpdateResultEnum {
    [pbr::OriginalName("UPDATE_APPLIED")] UpdateApplied = 0,
    [pbr::OriginalName("UPDATE_NO_UPDATES")] UpdateNoUpdates = 1,
    [pbr::OriginalName("UPDATE_ERROR")] UpdateError = 2,
    [pbr::OriginalName("UPDATE_CONTAINER_NOT_SUPPORTED")] UpdateContainerNotSupported = 3,
    [pbr::OriginalName("UPDATE_REMOTE_NOT_SUPPORTED")] UpdateRemoteNotSupported = 4,
  }

  /// <summary>
  /// An unset vendor defaults to Velnonor because it is zero.
  /// </summary>
  public enum VendorCodeEnum {
    [pbr::OriginalName("VELNONOR")] Velnonor = 0,
    [pbr::OriginalName("BUILDIT")] Buildit = 1,
  }

  #endregion

}

#endregion Designer generated code
