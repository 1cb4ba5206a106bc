/*
 * Expiration details for a notification: the affected license plus a help link, computed on each
 * read from the current culture's two-letter language code.
 */
using Velnonor.Licensing.Core.Helpers;
using System.Globalization;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NotificationDetailsExpiration : INotificationDetails
    {
        public NotificationLicenseModel Model { get; set; }

        public string HelpUrl
        {
            get
            {
                return UrlManagerHelper.GetKbUrlByCulture("Licensing_KB_SoftwareRenewalUpgrade", CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
            }
        }
    }
}
