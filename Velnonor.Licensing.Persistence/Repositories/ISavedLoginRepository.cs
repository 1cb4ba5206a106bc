using System;
using System.Collections.Generic;
using Velnonor.Licensing.Core.SavedLogin;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Persistence.Repositories
{
    /// <summary>
    /// Login choices remembered per query (the products or features a login asked for).
    /// </summary>
    public interface ISavedLoginRepository
    {
        SavedLoginSelection GetByQuery(IEnumerable<LicenseProduct> products);

        SavedLoginSelection GetByQuery(IEnumerable<LicenseFeature> features);

        /// <summary>
        /// Stores the selection under its query, replacing one stored for the same query.
        /// </summary>
        void Save(SavedLoginSelection selection);

        bool RemoveByQuery(IEnumerable<LicenseProduct> products);

        bool RemoveByQuery(IEnumerable<LicenseFeature> features);

        IEnumerable<SavedLoginSelection> GetAll();

        bool RemoveById(Guid id);
    }
}
