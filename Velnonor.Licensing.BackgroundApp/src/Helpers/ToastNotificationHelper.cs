/*
 * Shows a Windows toast whose lines are the localized license-manager title and the given text,
 * with the id as its foreground activation argument. Any exception while building or showing it is
 * caught and only written to the console.
 */
using Velnonor.Licensing.I18n.Properties;
using Microsoft.Toolkit.Uwp.Notifications;
using System;
using Windows.UI.Notifications;

namespace Velnonor.Licensing.BackgroundApp.Helpers
{
    internal static class ToastNotificationHelper
    {
        public static void ShowToastForNotification(string id, string title, string text, Windows.Foundation.TypedEventHandler<ToastNotification, object> activated)
        {
            try
            {
                new ToastArguments();

                // Construct the visuals of the toast
                new ToastContentBuilder()
                    .AddText(Resources.General_LicenseManager)
                    .AddText(text)
                    .SetToastDuration(ToastDuration.Long)
                    .SetToastScenario(ToastScenario.Default)
                    .AddToastActivationInfo(id, ToastActivationType.Foreground)
                    .Show(toast =>
                    {
                        // The caller's handler is attached inside the Show callback, so it is
                        // bound to the exact toast instance being shown.
                        toast.Activated += activated;
                    });
            }
            catch
            {
                Console.WriteLine("Error showing toast notification");
            }
        }
    }
}
