using Velnonor.Licensing.Core.Infrastructure;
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
                case NotificationType.LicenseUpdate_5:
                case NotificationType.ServiceConnectionEstablished:
                case NotificationType.ServiceMaintenance:
                case NotificationType.ShowCloseToExpiringDialog:
                    return ToolTipIcon.Info;
                case NotificationType.Close_To_Expiring_Notification:
                    return ToolTipIcon.Warning;
                case NotificationType.LicenseUpdate_50:
                case NotificationType.LicenseUpdate_75:
                case NotificationType.LicenseUpdate_100:
                    // The higher licence-update levels 50, 75 and 100 are shown as errors, while
                    // level 5 is only informational.
                    return ToolTipIcon.Error;
                default:
                    return ToolTipIcon.None;
            }
        }
    }
}
