using Velnonor.Licensing.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Sentinel.Helpers;
using System.Linq;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Represents a product key which contains all logged in <see cref="LicenseFeature"/>s.
    /// </summary>
    public class LoggedInProduct : IDisposable
    {
        /// <summary>
        /// Hasp id.
        /// </summary>
        private readonly string _haspId;

        /// <summary>
        /// The id of the corresponding product.
        /// </summary>
        private readonly int _productId;

        /// <summary>
        /// A collection of <see cref="LoggedInFeature"/>s.
        /// </summary>
        private readonly List<LoggedInFeature> _features;

        /// <summary>
        /// Hasp id.
        /// </summary>
        internal string HaspId => _haspId;

        /// <summary>
        /// The id of the corresponding product.
        /// </summary>
        internal int ProductId => _productId;

        /// <summary>
        /// Gives whether this instance contains any feature.
        /// </summary>
        public bool IsEmpty => !_features.Any();

        /// <summary>
        /// Initializes a new instance of <see cref="LoggedInProduct"/> with a
        /// <see cref="LicenseFeature"/> collection.
        /// </summary>
        internal LoggedInProduct(string haspId, int productId, IEnumerable<LoggedInFeature> features)
        {
            _haspId = haspId;
            _productId = productId;
            // The features are copied into a private list, so later changes to the source
            // enumerable do not affect this instance.
            _features = features.ToList();
        }

        /// <summary>
        /// Compares this instance with another instance of the same type and returns whether these two instances are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var product = obj as LoggedInProduct;
            // Equality only checks that this instance's feature ids are a subset of the other's. A
            // with {1} equals B with {1,2}, but B does not equal A, so Equals is not symmetric.
            if (product != null && MemberEquals(product._haspId, product._productId))
            {
                var featureIds = product._features.Select(f => f.FeatureId);
                return HasEqualFeatureIds(featureIds);
            }

            return false;
        }

        /// <summary>
        /// Compatibility with <see cref="Equals(object)"/> method.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash uses only the hasp id and product id, which Equals requires to match.
            unchecked
            {
                return ((_haspId?.GetHashCode() ?? 0) * 397) ^ _productId;
            }
        }

        /// <summary>
        /// Adds another <see cref="LoggedInHaspProduct"/> to this collection
        /// if both products have equal <see cref="ProductId"/>s and <see cref="HaspId"/>s.
        /// </summary>
        /// <param name="loggedInProduct">The product to add.</param>
        /// <returns>True if both <see cref="LoggedInHaspProduct"/>s are valid and could be merged.</returns>
        internal bool AddLoggedInProduct(LoggedInHaspProduct loggedInProduct)
        {
            if (!ValidateLoggedInProduct(loggedInProduct))
            {
                return false;
            }

            // Features are appended without removing duplicates, so the same feature id can appear
            // more than once.
            _features.AddRange(loggedInProduct.Features);
            return true;
        }

        /// <summary>
        /// Gets the entire login state of this instance.
        /// (Not depending on the amount of <see cref="LicenseFeature"/>s).
        /// </summary>
        internal LoginState GetLoginState()
        {
            // Each IsLoggedIn call reads from the key, so this touches every session once.
            var loggedInFeaturesCount = _features.Count(feature => feature.IsLoggedIn());

            if (loggedInFeaturesCount == 0)
            {
                return LoginState.NotLoggedIn;
            }

            // Example: 3 features with 2 logged in gives PartiallyAuthenticated. With no features
            // at all the result is Unauthenticated.
            return loggedInFeaturesCount != _features.Count
                       ? LoginState.PartiallyLoggedIn
                       : LoginState.LoggedIn;
        }

        /// <summary>
        /// Gets the login state of this instance depending on the matching <see cref="LicenseFeature"/>s.
        /// </summary>
        internal LoginState GetLoginState(IEnumerable<LicenseFeature> features)
        {
            // The matches come from this instance, but the total below counts the requested
            // features. Example: 2 requested and 2 matching logged in gives Authenticated.
            // Duplicate matching entries can push the count past the requested total, which still
            // reads as partial.
            int loggedInFeaturesCount = GetMatchingFeatures(features).Count(feature => feature.IsLoggedIn());

            if (loggedInFeaturesCount == 0)
            {
                return LoginState.NotLoggedIn;
            }

            // The features sequence is enumerated again here, so a lazy sequence is evaluated
            // twice.
            return loggedInFeaturesCount != features.Count()
                       ? LoginState.PartiallyLoggedIn
                       : LoginState.LoggedIn;
        }

        /// <summary>
        /// Gets a detailed login state about this instance.
        /// </summary>
        /// <param name="features">The corresponding <see cref="LicenseFeature"/>s</param>
        /// <returns>A dictionary consisting of the feature Ids accompanied by their login state.</returns>
        internal IReadOnlyDictionary<int, bool> GetDetailedLoginState(IEnumerable<LicenseFeature> features)
        {
            var result = new Dictionary<int, bool>();

            foreach (var feature in features)
            {
                // Only the first matching logged-in feature is used for each license feature.
                LoggedInFeature loggedInFeature =
                    _features.FirstOrDefault(f => feature.ContainsFeatureId(f.FeatureId));

                if (loggedInFeature != null)
                {
                    // Dictionary.Add throws if two license features resolve to the same id.
                    result.Add(loggedInFeature.FeatureId, loggedInFeature.IsLoggedIn());
                }
                else
                {
                    // A feature with no matching session is keyed by its own Id and reported as
                    // not logged in.
                    result.Add(feature.Id, false);
                }
            }

            return result;
        }

        /// <summary>
        /// CHecks whether the <see cref="LoggedInFeature"/>s of the
        /// provided <see cref="LoggedInHaspProduct"/> are equal.
        /// </summary>
        /// <remarks>
        /// Does not check for emptyness.
        /// </remarks>
        internal bool ContainsLoggedInProduct(LoggedInHaspProduct product)
        {
            if (MemberEquals(product.HaspId, product.ProductId))
            {
                var featureIds = product.Features.Select(f => f.FeatureId);
                // An empty feature list on the given product always counts as contained.
                return ContainsFeatureIds(featureIds);
            }
            return false;
        }

        /// <summary>
        /// Checks whether the <see cref="LoggedInFeature"/>s of the provided
        /// <see cref="LoggedInProduct"/> are matching.
        /// </summary>
        internal bool Contains(LoggedInProduct product)
        {
            if (MemberEquals(product.HaspId, product.ProductId))
            {
                var featureIds = product._features.Select(f => f.FeatureId);
                return ContainsFeatureIds(featureIds);
            }
            return false;
        }

        /// <summary>
        /// Removes all expired features from this collection.
        /// </summary>
        internal void Prune()
        {
            // Entries that fail the check are dropped without logging out. The check itself reads
            // from each key.
            _features.RemoveAll(feature => !feature.IsLoggedIn());
        }

        /// <summary>
        /// Checks whether provided values are matching to this instance.
        /// </summary>
        internal bool MemberEquals(string haspId, int productId)
        {
            return _haspId == haspId && _productId == productId;
        }

        /// <summary>
        /// Gets all <see cref="LicenseFeature"/>s not logged in.
        /// </summary>
        internal IEnumerable<LicenseFeature> GetMissingFeatures(IEnumerable<LicenseFeature> features)
        {
            // A license feature counts as present if any of its ids matches any logged-in feature.
            return features.Where(licFeature => !_features.Any(feature => licFeature.ContainsFeatureId(feature.FeatureId)));
        }

        /// <summary>
        /// Logs out all featurs.
        /// </summary>
        internal bool Logout()
        {
            // Every feature is logged out, even after a failed logout.
            return _features.Select(feature => feature.Logout()).ToList().All(loggedOut => loggedOut);
        }

        /// <summary>
        /// Logs out the provided features.
        /// </summary>
        internal bool Logout(IEnumerable<LicenseFeature> features)
        {
            // Same as above: every matched feature is logged out, even after a failed logout.
            return GetMatchingFeatures(features).Select(feature => feature.Logout()).ToList().All(loggedOut => loggedOut);
        }

        /// <summary>
        /// Performs some operation to keep the login alive.
        /// </summary>
        internal void KeepAlive()
        {
            // NOTE: Performs an operation to keep the session alive.
            _features.All(feature => feature.IsLoggedIn());
        }

        /// <summary>
        /// Checks whether the provided <see cref="LoggedInHaspProduct"/> is valid.
        /// </summary>
        private bool ValidateLoggedInProduct(LoggedInHaspProduct loggedInProduct)
        {
            // HaspId uses ordinal string equality, so the ids must match exactly in case.
            return loggedInProduct != null
                && loggedInProduct.HaspId == _haspId
                && loggedInProduct.ProductId == _productId;
        }

        /// <summary>
        /// Checks whether the provided feature Ids are matching.
        /// </summary>
        private bool HasEqualFeatureIds(IEnumerable<int> featureIds)
        {
            // This checks for a subset, not equal sets: true when every own id is among the given
            // ids. An empty own list always gives true.
            return !_features.Select(f => f.FeatureId).Except(featureIds).Any();
        }

        /// <summary>
        /// Checks whether the provided feature Ids are matching.
        /// </summary>
        private bool ContainsFeatureIds(IEnumerable<int> featureIds)
        {
            // ToHashSet comes from a helper namespace imported at the top of this file.
            var ownFeatureIds = _features.Select(f => f.FeatureId).ToHashSet();
            return featureIds.All(id => ownFeatureIds.Contains(id));
        }

        /// <summary>
        /// Gets all features which match the license features feature ids.
        /// </summary>
        private IEnumerable<LoggedInFeature> GetMatchingFeatures(IEnumerable<LicenseFeature> features)
        {
            // The features argument is enumerated once for every own feature, so a lazy source is
            // re-evaluated repeatedly.
            return _features.Where(feature => features.Any(licFeature => licFeature.ContainsFeatureId(feature.FeatureId)));
        }

        /// <summary>
        /// Logs out this instance.
        /// </summary>
        public void Dispose()
        {
            // Same as Logout, so every feature is logged out even after a failure.
            Logout();
        }
    }
}
