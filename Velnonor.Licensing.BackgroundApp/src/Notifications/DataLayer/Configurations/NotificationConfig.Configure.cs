/*
 * Tells Entity Framework how to store a Notification: an integer key generated on insert, and the
 * text list and the details each kept as one JSON string column. Details are written with their
 * runtime type's name beside the value, so NotificationDataConverter can pick the concrete type
 * when it reads the row back.
 */
using System.Collections.Generic;
using Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Converters;
using Velnonor.Licensing.Core.Notifications;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;

namespace Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Configurations
{
    /// <summary>
    /// Maps Notification to its table: the texts as a JSON list, the details as
    /// {"Name": type name, "Value": object} that NotificationDataConverter reads back.
    /// </summary>
    internal partial class NotificationConfig
    {
        /// <summary>
        /// Used only when Details is written; reading goes through NotificationDataConverter, so
        /// the two must agree on the stored shape.
        /// </summary>
        private static readonly JsonSerializerSettings WriteSettings = new JsonSerializerSettings { ContractResolver = new WritablePropertiesOnlyResolver() };

        public void Configure(EntityTypeBuilder<Notification> builder)
        {
            builder.ToTable("Notifications");
            builder.HasKey(x => x.Id);
            builder.Property(x => x.Id).ValueGeneratedOnAdd();
            builder.Property(x => x.TextData).HasConversion(
                texts => JsonConvert.SerializeObject(texts),
                json => JsonConvert.DeserializeObject<List<string>>(json));
            // Name is GetType().Name, the short type name without namespace, and it is what the
            // converter sees when reading.
            builder.Property(x => x.Details).HasConversion(
                details => JsonConvert.SerializeObject(new NotificationDataConverter.NotificationDetailsStructure { Name = details.GetType().Name, Value = details }, WriteSettings),
                json => JsonConvert.DeserializeObject<INotificationDetails>(json, new NotificationDataConverter()));
        }
    }
}
