using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.BackgroundApp.Notifications
{
    /// <summary>
    /// Shows a notification that was just stored (the License Manager app: its list and pop-up).
    /// </summary>
    public interface INotificationPresenter
    {
        void ShowNotification(Notification notification);
    }
}
