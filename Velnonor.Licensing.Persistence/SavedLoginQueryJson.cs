/*
 * Converts a SavedLoginQuery to and from JSON through private shapes with plain settable
 * properties, and builds the text key under which SavedLoginRepository files it. The key uses only
 * sorted ids and feature ranges, so the same products or features in any order give the same key;
 * names, lock state and current feature ids live in the JSON only.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Velnonor.Licensing.Core.SavedLogin;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Persistence
{
    /// <summary>
    /// Stores a saved login's query as JSON, and gives the key that finds it again.
    /// </summary>
    internal static class SavedLoginQueryJson
    {
        /// <summary>
        /// A feature as stored: its range bounds and the id currently set in it.
        /// </summary>
        private class StoredFeature
        {
            public int MinId { get; set; }
            public int Id { get; set; }
            public int MaxId { get; set; }
        }

        private class StoredProduct
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public bool IsLocked { get; set; }
            public List<StoredFeature> Features { get; set; }
        }

        /// <summary>
        /// A null list or product is carried through Write and Read as null, not as an empty list.
        /// </summary>
        private class StoredQuery
        {
            public List<StoredProduct> LoginAnyProductQuery { get; set; }
            public List<StoredFeature> LoginAllFeaturesQuery { get; set; }
            public StoredProduct SelectedProduct { get; set; }
        }

        public static string Write(SavedLoginQuery query)
        {
            return JsonSerializer.Serialize(new StoredQuery {
                LoginAnyProductQuery = query.LoginAnyProductQuery?.Select(ToStored).ToList(),
                LoginAllFeaturesQuery = query.LoginAllFeaturesQuery?.Select(ToStored).ToList(),
                SelectedProduct = query.SelectedProduct == null ? null : ToStored(query.SelectedProduct)
            });
        }

        public static SavedLoginQuery Read(string json)
        {
            var stored = JsonSerializer.Deserialize<StoredQuery>(json);
            return new SavedLoginQuery {
                LoginAnyProductQuery = stored.LoginAnyProductQuery?.Select(FromStored).ToList(),
                LoginAllFeaturesQuery = stored.LoginAllFeaturesQuery?.Select(FromStored).ToList(),
                SelectedProduct = stored.SelectedProduct == null ? null : FromStored(stored.SelectedProduct)
            };
        }

        /// <summary>
        /// Key of a products query: the product ids with their feature ranges, in id order.
        /// </summary>
        public static string Key(IEnumerable<LicenseProduct> products)
        {
            // Example: product 7 without features and product 3 with ranges 10-20 and 1-5 give
            // "products:3(features:1-5,10-20);7(features:)"; null Features and an empty list give
            // the same key.
            return "products:" + string.Join(";", products
                .OrderBy(p => p.Id)
                .Select(p => p.Id + "(" + Key(p.Features ?? new List<LicenseFeature>()) + ")"));
        }

        /// <summary>
        /// Key of a features query: the feature ranges, in order.
        /// </summary>
        public static string Key(IEnumerable<LicenseFeature> features)
        {
            // Sorted by MinId, then MaxId; the current Id is left out, and a repeated range stays
            // repeated in the key.
            return "features:" + string.Join(",", features
                .OrderBy(f => f.MinId).ThenBy(f => f.MaxId)
                .Select(f => f.MinId + "-" + f.MaxId));
        }

        public static string Key(SavedLoginQuery query)
        {
            // A product list wins whenever it is not null, even when empty; with both lists null,
            // the features overload gets null and OrderBy throws ArgumentNullException.
            return query.LoginAnyProductQuery != null ? Key(query.LoginAnyProductQuery) : Key(query.LoginAllFeaturesQuery);
        }

        private static StoredFeature ToStored(LicenseFeature feature)
        {
            return new StoredFeature { MinId = feature.MinId, Id = feature.Id, MaxId = feature.MaxId };
        }

        private static LicenseFeature FromStored(StoredFeature stored)
        {
            // The range is rebuilt through the constructor and the current id is set afterwards
            // with SetCurrentId.
            var feature = new LicenseFeature(stored.MinId, stored.MaxId);
            feature.SetCurrentId(stored.Id);
            return feature;
        }

        private static StoredProduct ToStored(LicenseProduct product)
        {
            return new StoredProduct {
                Id = product.Id,
                Name = product.Name,
                IsLocked = product.IsLocked,
                Features = product.Features?.Select(ToStored).ToList()
            };
        }

        private static LicenseProduct FromStored(StoredProduct stored)
        {
            return new LicenseProduct(stored.Id, stored.Name, stored.IsLocked, stored.Features?.Select(FromStored).ToList());
        }
    }
}
