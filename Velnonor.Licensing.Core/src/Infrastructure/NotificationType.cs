/*
 * Lists the kinds of notification: product expiry, licence add, remove, update and transfer
 * outcomes, driver up or down, and several error cases.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
  public enum NotificationType
  {
    ProductExpired,
    ProductIsAboutToExpire,
    LicenseAdded,
    LicenseRemoved,
    LicenseUpdated,
    LicenseHasNoUpdates,
    LicenseTransferred,
    LicenseTransferFailure,
    GenericError,
    DriverUp,
    DriverDown,
    RemoteNotUpdatable,
    LicenseNotSupported,
    LicenseUpdateError
  }
}
