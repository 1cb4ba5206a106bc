/*
 * Reads polymorphic notification details from JSON and cannot write them. Each object carries a
 * "Name" string and a "Value" object. ReadJson picks the concrete details class by comparing Name
 * against a fixed set of type names. It then fills a new instance of that class from Value.
 */
using Velnonor.Licensing.Core.Notifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Converters
{
    public class NotificationDataConverter : Newtonsoft.Json.JsonConverter
    {
        /// <summary>
        /// Throws whenever this converter is used for writing, so any serializer that has it
        /// registered can only read INotificationDetails values.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException("Writing notification details is not supported.");
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loads the whole object first, because Name has to be known before Value can be read
            // into a concrete type.
            JObject jo = JObject.Load(reader);

            string name = jo["Name"].Value<string>();
            INotificationDetails notificationDetails = null;

            switch (name)
            {
                case "NotificationDetailsExpiration":
                    notificationDetails = new NotificationDetailsExpiration();
                    break;
                case "NotificationDetailsLicenseUpdate":
                    notificationDetails = new NotificationDetailsLicenseUpdate();
                    break;
                case "NotificationDetailsError":
                    notificationDetails = new NotificationDetailsError();
                    break;
                case "NotificationDetailsLicenseAdded":
                    notificationDetails = new NotificationDetailsLicenseAdded();
                    break;
                case "NotificationDetailsLicenseRemove":
                    notificationDetails = new NotificationDetailsLicenseRemove();
                    break;
                case "NotificationDetailsUpdateDenied":
                    notificationDetails = new NotificationDetailsUpdateDenied();
                    break;

                default:
                    break;
            }

            // Populate fills the instance made above rather than creating one, which is how the
            // interface-typed Value ends up as a concrete class.
            serializer.Populate(jo["Value"].CreateReader(), notificationDetails);

            return notificationDetails;
        }

        /// <summary>
        /// Matches the interface itself and every type that implements it, so interface-typed
        /// properties are routed here.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return typeof(INotificationDetails).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Has the same Name/Value shape as the JSON that ReadJson reads.
        /// </summary>
        internal class NotificationDetailsStructure
        {
            public string Name { get; set; }
            public INotificationDetails Value { get; set; }
        }
    }
}
