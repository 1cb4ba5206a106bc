using Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Converters;
using Velnonor.Licensing.Core.Notifications;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;

namespace Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Configurations
{
    internal partial class NotificationConfig : IEntityTypeConfiguration<Notification>
    {
    }
}
