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

        // The typed options: the licensing database's context registers its own, and the untyped
        // DbContextOptions resolves to whichever context was registered last.
        public BackgroundAppContext(DbContextOptions<BackgroundAppContext> options) : base(options) { }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.ApplyConfigurationsFromAssembly(typeof(BackgroundAppContext).Assembly);
        }
    }
}
