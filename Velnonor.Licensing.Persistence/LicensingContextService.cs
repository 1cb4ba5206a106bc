using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Velnonor.Licensing.Logging;

namespace Velnonor.Licensing.Persistence
{
    public static class LicensingContextService
    {
        /// <summary>
        /// The SQLite file of the licensing database, in the licensing data folder.
        /// </summary>
        public static string DatabaseFile => Path.Combine(LicensingFolder.RootFolder, "Licensing.db");

        /// <summary>
        /// Registers the licensing database; the repositories of <see cref="Repositories.RepositoryFactory"/>
        /// open a context per operation and create the schema on first use.
        /// </summary>
        public static IServiceCollection AddLicensingContext(this IServiceCollection services)
        {
            return services.AddDbContextFactory<LicensingContext>(options => options.UseSqlite($"Data Source={DatabaseFile}"));
        }
    }
}
