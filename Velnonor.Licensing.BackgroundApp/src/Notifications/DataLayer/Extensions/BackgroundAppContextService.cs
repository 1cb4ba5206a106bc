/*
 * Registers BackgroundAppContext for dependency injection, using SQLite on the given connection
 * string, with a scoped lifetime so that each scope gets its own context.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System.Data.Common;

namespace Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Extensions
{
    internal static class BackgroundAppContextService
    {
        internal static IServiceCollection AddAppContext(this IServiceCollection services, string connectionString)
        {
            return services.AddDbContext<BackgroundAppContext>(options => options.UseSqlite(connectionString), ServiceLifetime.Scoped);
        }
    }
}
