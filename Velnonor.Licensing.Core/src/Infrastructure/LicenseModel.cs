/*
 * Describes one license with its lock and rehost flags, the host and address it lives on, and its
 * products. Two computed flags are derived on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core.Helpers;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class LicenseModel
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public string VendorId { get; set; }

        public bool IsLocked { get; set; }

        public bool IsRehostable { get; set; }

        public string HostName { get; set; }

        public string IpAddress { get; set; }

        /// <summary>
        /// True only when HostName is set and differs from EnvironmentHelper.MachineName, ignoring
        /// case under the invariant culture. A null HostName therefore counts as the local machine.
        /// </summary>
        public bool IsRemoteHost => HostName != null && HostName.Equals(EnvironmentHelper.MachineName, StringComparison.InvariantCultureIgnoreCase) == false;

        /// <summary>
        /// Requires a local host, at least one product, and a first product whose ParentId is
        /// exactly "0". Products must be non-null here, because LINQ's Any throws
        /// ArgumentNullException on null.
        /// </summary>
        public bool IsUpdatable => IsRemoteHost == false && Products.Any() && Products.First().ParentId == "0";

        public IEnumerable<LicenseProductModel> Products { get; set; }

        public LicenseUpdateStatus UpdateStatus { get; set; }
    }
}
