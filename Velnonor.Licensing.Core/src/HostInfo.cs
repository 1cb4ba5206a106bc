/*
 * Describes a host by id, type and scope, together with the features it carries.
 */
using System.Collections.Generic;

namespace Velnonor.Licensing.Core
{
    public class HostInfo
    {
        public HostInfo(string id, HostType type, HostScope scope, List<FeatureInfo> features)
        {
            Id = id;
            HostType = type;
            Scope = scope;
            // The list reference is stored as passed, so later changes to that list show up here.
            Features = features;
        }

        public string Id { get; }

        public HostType HostType { get; }

        public HostScope Scope { get; }

        public List<FeatureInfo> Features { get; }
    }
}
