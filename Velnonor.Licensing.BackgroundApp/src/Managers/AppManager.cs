using Velnonor.Licensing.BackgroundApp.Notifications;
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.BackgroundApp.Managers
{
    /// <summary>
    /// Gives the services the running application, once it has registered itself, and shows the
    /// notifications the notification store creates through it.
    /// </summary>
    internal class AppManager : INotificationPresenter
    {
        public App App { get; private set; }

        public void RegisterApp(App app)
        {
            App = app;
        }

        public void ShowNotification(Notification notification) => App.ShowNotification(notification);
    }
}
