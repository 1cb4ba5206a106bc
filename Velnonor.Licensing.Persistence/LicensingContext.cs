/*
 * Entity Framework model of the licensing database: a Settings table keyed by setting name and a
 * SavedLogins table keyed by id. Saved login queries are stored as JSON through
 * SavedLoginQueryJson, and each row also carries an indexed shadow QueryKey column that
 * SavedLoginRepository fills and filters on.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Velnonor.Licensing.Core.LicensingSettings;
using Velnonor.Licensing.Core.SavedLogin;

namespace Velnonor.Licensing.Persistence
{
    /// <summary>
    /// The licensing database: settings and saved logins.
    /// </summary>
    public class LicensingContext : DbContext
    {
        /// <summary>
        /// Shared by this model and SavedLoginRepository so that both refer to the same shadow
        /// column.
        /// </summary>
        internal const string QueryKey = "QueryKey";

        public LicensingContext(DbContextOptions<LicensingContext> options) : base(options) { }

        public DbSet<LicensingSetting> Settings { get; set; }

        public DbSet<SavedLoginSelection> SavedLogins { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<LicensingSetting>(builder => {
                builder.ToTable("Settings");
                builder.HasKey(x => x.Name);
                // The setting type is stored as its enum name text, not its number.
                builder.Property(x => x.Type).HasConversion<string>();
                // Seed row: a new database starts with the service setting AutoUpdatePeriodicity =
                // "1", which SettingsRepository parses as the int 1.
                builder.HasData(new LicensingSetting { Name = "AutoUpdatePeriodicity", Value = "1", Type = LicensingSettingType.Service });
            });

            modelBuilder.Entity<SavedLoginSelection>(builder => {
                builder.ToTable("SavedLogins");
                builder.HasKey(x => x.Id);
                builder.Property(x => x.LoginQuery).HasConversion(
                    query => SavedLoginQueryJson.Write(query),
                    json => SavedLoginQueryJson.Read(json));
                // The query the selection answers, in a form that compares equal for the same query.
                builder.Property<string>(QueryKey);
                builder.HasIndex(QueryKey);
            });
        }
    }
}
