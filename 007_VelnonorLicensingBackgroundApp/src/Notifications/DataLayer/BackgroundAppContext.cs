using Velnonor.Licensing.Core.Notifications;
using Microsoft.EntityFrameworkCore;
using System.Reflection;

namespace Velnonor.Licensing.BackgroundApp.Notifications.DataLayer
{
    /// <summary>
    /// Entity configurations such as NotificationConfig are picked up from this assembly by
    /// reflection.
    /// </summary>
    internal class BackgroundAppContext : DbContext
    {
        public DbSet<Notification> Notifications { get; set; }
        public DbSet<ShownExpiration> ShownExpirations { get; set; }

        public BackgroundAppContext(DbContextOptions options) : base(options) { }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.ApplyConfigurationsFromAssembly(typeof(BackgroundAppContext).Assembly);
        }
    }
}
