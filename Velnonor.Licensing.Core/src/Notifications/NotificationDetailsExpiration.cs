/*
 * Details for an expiration notification. It holds the license model and builds a help link.
 */
using System.Globalization;
using Velnonor.Licensing.Core.Helpers;

namespace Velnonor.Licensing.Core.Notifications
{
    public class NotificationDetailsExpiration : INotificationDetails
    {
        public NotificationLicenseModel Model { get; set; }

        /// <summary>
        /// Computed on each read from a fixed key and the current culture's two-letter language,
        /// such as "de" under de-DE.
        /// </summary>
        public string HelpUrl => UrlManagerHelper.GetKbUrlByCulture(
            "Licensing_KB_SoftwareRenewalUpgrade",
            CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
    }
}
