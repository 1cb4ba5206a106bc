/*
 * Groups the enums used around login and activation: the user's activation choice, how far a login
 * got, a single feature's login outcome, and how products and features are validated.
 */
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Models
{
  /// <summary>
  /// In each enum here the first member has the value zero, so an unset field holds Exit,
  /// NotLoggedIn or None.
  /// </summary>
  public enum ActivationResult
  {
    Exit,
    Activate,
    StartTrial,
    CheckUpdates,
    UpdateFromFile,
    ContextInvalidated,
    TransferKey
  }

  public enum LoginState
  {
    NotLoggedIn,
    PartiallyLoggedIn,
    LoggedIn,
  }

  public enum FeatureLoginResult
  {
    None,
    Success,
    NotFound,
    Expired,
    ConcurrencyFull,
    TrialNotStarted
  }

  public enum ProductValidation
  {
    None,
    AllFeatures,
    OneFeature
  }

  public enum FeatureValidation
  {
    None,
    Required,
    Optional
  }
}
