/*
 * Query carrying a list of Key objects under the name HostKeyData.
 */
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.ApiModels
{
    public class LicenseUpdateEntitlementQuery
    {
        public List<Key> HostKeyData { get; set; }

    }
}
