/*
 * Reports a login check as a LoginState plus the ids of the features that are logged in and those
 * that are not. The feature-based constructor works out the state and ids itself. The other
 * constructor takes them as given and leaves the feature lists null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Models
{
    public struct LoggedInResult
    {
        public LoggedInResult(LoginState state, IEnumerable<int> loggedInFeatureIds, IEnumerable<int> notLoggedInFeatureIds)
        {
            State = state;
            LoggedInFeatureIds = loggedInFeatureIds;
            NotLoggedInFeatureIds = notLoggedInFeatureIds;
        }

        /// <summary>
        /// From the features found logged in and those missing: all found gives LoggedIn, none
        /// found gives NotLoggedIn, otherwise PartiallyLoggedIn. A null list counts as empty.
        /// </summary>
        public LoggedInResult(IEnumerable<LicenseFeature> loggedInFeatures, IEnumerable<LicenseFeature> notLoggedInFeatures)
            : this(!(loggedInFeatures?.Any() ?? false) ? LoginState.NotLoggedIn
                    : (notLoggedInFeatures?.Any() ?? false) ? LoginState.PartiallyLoggedIn : LoginState.LoggedIn,
                loggedInFeatures?.Select(f => f.Id), notLoggedInFeatures?.Select(f => f.Id))
        {
            // Example: two features found and none missing gives LoggedIn, while none found gives
            // NotLoggedIn even when nothing is missing. The id lists are deferred Select
            // projections over the passed sequences, and a null list stays null.
            LoggedInFeatures = loggedInFeatures;
            NotLoggedInFeatures = notLoggedInFeatures;
        }

        public LoginState State { get; }

        public IEnumerable<LicenseFeature> LoggedInFeatures { get; }

        public IEnumerable<LicenseFeature> NotLoggedInFeatures { get; }

        public IEnumerable<int> LoggedInFeatureIds { get; }

        public IEnumerable<int> NotLoggedInFeatureIds { get; }
    }
}
