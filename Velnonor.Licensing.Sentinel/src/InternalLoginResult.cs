/*
 * Holds the outcome of a feature login: host, host key, product, and the feature login contexts
 * split by integer key into logged-in and faulted maps, with success derived from the faulted map.
 */
using Velnonor.Licensing.Sentinel.Model;
using System.Collections.Generic;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Sentinel
{

    internal class InternalLoginResult
    {
        public InternalLoginResult()
        {
            // Both maps start empty, so a new result already reports success.
            LoggedInFeatures = new Dictionary<int, FeatureLoginContext>();
            FaultedFeatures = new Dictionary<int, FeatureLoginContext>();
        }

        public XmlHost Host { get; set; }

        public XmlHostKey HostKey { get; set; }

        public XmlProduct Product { get; set; }

        public Dictionary<int, FeatureLoginContext> LoggedInFeatures { get; set; }

        /// <summary>
        /// Not initialized here; stays null until set.
        /// </summary>
        public List<LicenseFeature> RequiredFeatures { get; set; }

        public Dictionary<int, FeatureLoginContext> FaultedFeatures { get; set; }

        /// <summary>
        /// Success means nothing faulted; an empty LoggedInFeatures still counts as logged in.
        /// </summary>
        public bool IsSuccessfullyLoggedIn { get { return FaultedFeatures.Count == 0; } }
    }
}
