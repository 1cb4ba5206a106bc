/*
 * Lists the notification kinds raised for expiry, license changes, transfers, driver up or down
 * events and update errors.
 */
namespace Velnonor.Licensing.Core.Notifications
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
