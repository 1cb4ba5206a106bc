/*
 * Builds a BackgroundAppContext on a fixed SQLite file for Entity Framework Core design-time
 * tools, which look for IDesignTimeDbContextFactory implementations; the args are ignored, and at
 * run time the context is registered through AddAppContext instead.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Velnonor.Licensing.BackgroundApp.Notifications.DataLayer
{
    internal class BackgroundAppContextFactory : IDesignTimeDbContextFactory<BackgroundAppContext>
    {
        public BackgroundAppContext CreateDbContext(string[] args)
        {
            var optionsBuilder = new DbContextOptionsBuilder<BackgroundAppContext>();
            optionsBuilder.UseSqlite("Data Source=blog.db");

            return new BackgroundAppContext(optionsBuilder.Options);
        }
    }
}
