using Velnonor.Licensing.Core.Notifications;
using System.Windows.Forms;

namespace Velnonor.Licensing.BackgroundApp.Helpers
{
    /// <summary>
    /// Maps notification kinds to tray balloon icons; any kind not listed shows no icon.
    /// </summary>
    internal static class BaloonNotificationHelper
    {
        public static ToolTipIcon GetToolTipIconForNotification(NotificationType notificationType)
        {
            switch (notificationType)
            {
                // The labels name the NotificationType members that stand for the kinds this
                // helper was written for (licence update, service up, close to expiring, update
                // failed); the kinds with no such member have no label.
                case NotificationType.LicenseUpdated:
                case NotificationType.DriverUp:
                    return ToolTipIcon.Info;
                case NotificationType.ProductIsAboutToExpire:
                    return ToolTipIcon.Warning;
                case NotificationType.LicenseUpdateError:
                    return ToolTipIcon.Error;
                default:
                    return ToolTipIcon.None;
            }
        }
    }
}
