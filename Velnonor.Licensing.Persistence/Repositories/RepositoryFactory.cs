/*
 * Creates the repositories over the licensing database. The settings and saved-login repositories
 * receive CreateContext, so each of their operations opens its own context, and the first such
 * call creates the data folder and the schema once per factory instance.
 */
using System;
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Logging;

namespace Velnonor.Licensing.Persistence.Repositories
{
    public class RepositoryFactory : IRepositoryFactory
    {
        private readonly IDbContextFactory<LicensingContext> _contextFactory;
        private readonly IServiceProvider _serviceProvider;
        private readonly Lazy<bool> _schema;

        public RepositoryFactory(IDbContextFactory<LicensingContext> contextFactory, IServiceProvider serviceProvider)
        {
            _contextFactory = contextFactory;
            _serviceProvider = serviceProvider;
            // Lazy runs CreateSchema only on the first Value, once even under concurrent first
            // calls; an exception it throws is cached and rethrown on later calls.
            _schema = new Lazy<bool>(CreateSchema);
        }

        public ISettingsRepository CreateSettingsRepository()
        {
            return new SettingsRepository(CreateContext);
        }

        public ISavedLoginRepository CreateSavedLoginRepository()
        {
            return new SavedLoginRepository(CreateContext);
        }

        public INotificationRepository CreateNotificationRepository()
        {
            // No new object: the service registered as INotificationManager must also implement
            // INotificationRepository, or the cast throws InvalidCastException.
            return (INotificationRepository)_serviceProvider.GetRequiredService<INotificationManager>();
        }

        private LicensingContext CreateContext()
        {
            _ = _schema.Value;
            return _contextFactory.CreateDbContext();
        }

        private bool CreateSchema()
        {
            Directory.CreateDirectory(LicensingFolder.RootFolder);
            using var context = _contextFactory.CreateDbContext();
            // EnsureCreated returns false when the database already exists and leaves an existing
            // schema as it is.
            return context.Database.EnsureCreated();
        }
    }
}
