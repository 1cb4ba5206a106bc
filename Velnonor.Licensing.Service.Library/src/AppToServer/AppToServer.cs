/*
 * Declares the enums for app-to-server messages. Each member's OriginalName attribute keeps the
 * protobuf name used by JSON formatting and reflection, while binary messages carry only the
 * number.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velnonor.Licensing.Service.Library.AppToServer {
  #region Enums
  /// <summary>
  /// NoOne is zero, so an unset field of this type reads as NoOne.
  /// </summary>
  public enum AccessRestrictionMode {
    [pbr::OriginalName("NO_ONE")] NoOne = 0,
    [pbr::OriginalName("SECURE")] Secure = 1,
    [pbr::OriginalName("SPLIT")] Split = 2,
    [pbr::OriginalName("ANY_ONE")] AnyOne = 3,
  }

  public enum ResultCodes {
    [pbr::OriginalName("SUCCESS")] Success = 0,
    [pbr::OriginalName("HASP_LM_NOT_FOUND")] HaspLmNotFound = 6002,
    [pbr::OriginalName("HASP_LM_TOO_OLD")] HaspLmTooOld = 6003,
    [pbr::OriginalName("HASP_PASSWORD_REQUIRED")] HaspPasswordRequired = 6008,
  }

  #endregion

}

#endregion Designer generated code
