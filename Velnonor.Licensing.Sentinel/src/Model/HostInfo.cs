using System.Collections.Generic;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Defines a host with information about the license.
    /// </summary>
    public class HostInfo
    {
        /// <summary>
        /// Initializes a new instance of <see cref="HostInfo"/>.
        /// </summary>
        /// <param name="id">Host Id.</param>
        /// <param name="type">Type of the Hasp.</param>
        /// <param name="scope">Scope of the host.</param>
        /// <param name="features">Available features within the host.</param>
        public HostInfo(string id, HostType type, HostScope scope, List<FeatureInfo> features)
        {
            // The feature list is stored by reference, so changes the caller makes to it
            // afterwards show through Features.
            Id = id;
            HostType = type;
            Scope = scope;
            // No null checks are made; any argument may be null and is kept as given.
            Features = features;
        }

        /// <summary>
        /// The id of the host.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// The type of the host.
        /// </summary>
        public HostType HostType { get; }

        /// <summary>
        /// The scope of the host.
        /// </summary>
        public HostScope Scope { get; }

        /// <summary>
        /// All features within this host.
        /// </summary>
        public List<FeatureInfo> Features { get; }
    }
}
