/*
 * Maps ShownExpiration entities for Entity Framework Core to the ShownExpirations table. Id is the
 * key, and the database generates its value when a row is added.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Velnonor.Licensing.Core.Notifications;

namespace Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Configurations
{
    internal class ShownExpirationConfiguration : IEntityTypeConfiguration<ShownExpiration>
    {
        public void Configure(EntityTypeBuilder<ShownExpiration> builder)
        {
            builder.ToTable("ShownExpirations");
            builder.HasKey(x => x.Id);
            builder.Property(x => x.Id).ValueGeneratedOnAdd();
        }
    }
}
