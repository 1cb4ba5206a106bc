/*
 * Keeps one saved login selection per query in SavedLogins. Each query becomes a text key through
 * SavedLoginQueryJson.Key, stored in the QueryKey shadow column; every lookup and delete filters
 * on that key, and each method opens and disposes its own context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Velnonor.Licensing.Core.SavedLogin;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Persistence.Repositories
{
    internal class SavedLoginRepository : ISavedLoginRepository
    {
        private readonly Func<LicensingContext> _createContext;

        public SavedLoginRepository(Func<LicensingContext> createContext)
        {
            _createContext = createContext;
        }

        public SavedLoginSelection GetByQuery(IEnumerable<LicenseProduct> products) => GetByKey(SavedLoginQueryJson.Key(products));

        public SavedLoginSelection GetByQuery(IEnumerable<LicenseFeature> features) => GetByKey(SavedLoginQueryJson.Key(features));

        public void Save(SavedLoginSelection selection)
        {
            var key = SavedLoginQueryJson.Key(selection.LoginQuery);
            using var context = _createContext();
            // ExecuteDelete runs in the database at once, before Add, so a second Save for the
            // same query replaces the earlier row instead of adding another.
            WithKey(context, key).ExecuteDelete();
            if (selection.Id == Guid.Empty) {
                selection.Id = Guid.NewGuid();
            }

            context.SavedLogins.Add(selection);
            // The key is set through the change tracker after Add, because the entity has no
            // property for it; without it the row would never match a query.
            context.Entry(selection).Property(LicensingContext.QueryKey).CurrentValue = key;
            context.SaveChanges();
        }

        public bool RemoveByQuery(IEnumerable<LicenseProduct> products) => RemoveByKey(SavedLoginQueryJson.Key(products));

        public bool RemoveByQuery(IEnumerable<LicenseFeature> features) => RemoveByKey(SavedLoginQueryJson.Key(features));

        public IEnumerable<SavedLoginSelection> GetAll()
        {
            using var context = _createContext();
            // Read without tracking and materialized before the context is disposed.
            return context.SavedLogins.AsNoTracking().ToList();
        }

        public bool RemoveById(Guid id)
        {
            using var context = _createContext();
            return context.SavedLogins.Where(x => x.Id == id).ExecuteDelete() > 0;
        }

        private SavedLoginSelection GetByKey(string key)
        {
            using var context = _createContext();
            return WithKey(context, key).AsNoTracking().FirstOrDefault();
        }

        private bool RemoveByKey(string key)
        {
            using var context = _createContext();
            // True when at least one row with this key was deleted.
            return WithKey(context, key).ExecuteDelete() > 0;
        }

        private static IQueryable<SavedLoginSelection> WithKey(LicensingContext context, string key)
        {
            return context.SavedLogins.Where(x => EF.Property<string>(x, LicensingContext.QueryKey) == key);
        }
    }
}
