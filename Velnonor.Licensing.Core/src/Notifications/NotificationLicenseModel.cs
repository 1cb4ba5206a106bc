/*
 * License summary used by notifications. Accessibility, network, remote desktop and virtual
 * machine flags, license type and trial state are all recomputed from Products on each read, so
 * they reflect only what every product shares.
 */
using Velnonor.Licensing.Core.Infrastructure;

using System;
using System.Linq;
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Notifications
{
    public class NotificationLicenseModel
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public bool IsRehostable { get; set; }

        public List<NotificationLicenseProductModel> Products { get; set; }

        public LicenseFeatureAccessibility Accessibility
        {
            get
            {
                // Starts from all three flags and ANDs in each product, so a flag survives only if
                // every product has it. Products Network|RemoteDesktop and Network give Network.
                // An empty list keeps all three flags. Products must be non-null, because Select
                // throws on null.
                var result = LicenseFeatureAccessibility.RemoteDesktop | LicenseFeatureAccessibility.Network | LicenseFeatureAccessibility.VirtualMachine;

                foreach (var accessibility in Products.Select(x => x.Accessibility))
                {
                    result &= accessibility;
                }

                return result;
            }
        }

        public bool IsRemoteHost { get; set; }

        public bool IsNetwork => (Accessibility & LicenseFeatureAccessibility.Network) == LicenseFeatureAccessibility.Network;

        public bool IsRemoteDesktop => (Accessibility & LicenseFeatureAccessibility.RemoteDesktop) == LicenseFeatureAccessibility.RemoteDesktop;

        public bool IsVirtualMachine => (Accessibility & LicenseFeatureAccessibility.VirtualMachine) == LicenseFeatureAccessibility.VirtualMachine;

        public bool IsUpdatable { get; set; }

        public LicenseModelType LicenseType
        {
            get
            {
                // Null or empty Products yields Unknown.
                if (Products == null || Products.Any() == false)
                {
                    return LicenseModelType.Unknown;
                }

                var licenseType = Products.First().LicenseType;

                // Mixed types also yield Unknown. Two TimePeriod products give TimePeriod, which
                // makes IsTrial true, while one TimePeriod product plus a product of any other
                // type gives Unknown.
                if (Products.All(x => x.LicenseType == licenseType) == false)
                {
                    return LicenseModelType.Unknown;
                }

                return licenseType;
            }
        }

        public bool IsTrial => LicenseType == LicenseModelType.TimePeriod;
    }
}
