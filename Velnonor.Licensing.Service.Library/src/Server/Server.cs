/*
 * Declares server-side enums for how features are occupied and how initialization ended. Binary
 * messages carry only the number, and OriginalName gives the JSON and reflection name.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velnonor.Licensing.Service.Library.Server {
  #region Enums
  public enum FeatureOccupationStrategyEnum {
    [pbr::OriginalName("FEATUREOCCUPATION_SIMPLE")] FeatureoccupationSimple = 0,
    [pbr::OriginalName("FEATUREOCCUPATION_ALLPRODUCT")] FeatureoccupationAllproduct = 1,
  }

  public enum InitializeStatus {
    [pbr::OriginalName("INITIALIZATION_OK")] InitializationOk = 0,
    /// <summary>
    /// A repeat initialization reports 1, not the failure value 2, yet a check for InitializationOk
    /// alone still sees it as not OK.
    /// </summary>
    [pbr::OriginalName("INITIALIZATION_ALREADY_INITIALIZED")] InitializationAlreadyInitialized = 1,
    [pbr::OriginalName("INITIALIZATION_FAILED")] InitializationFailed = 2,
  }

  #endregion

}

#endregion Designer generated code
