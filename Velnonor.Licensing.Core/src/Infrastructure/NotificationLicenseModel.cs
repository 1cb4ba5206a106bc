/*
 * Summarises a license for notifications from its Products list. Accessibility and LicenseType are
 * derived from that list on every read, and the Is* properties test those derived values. A
 * license counts as network, remote-desktop, virtual-machine or trial only when every product
 * agrees.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class NotificationLicenseModel
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public bool IsRehostable { get; set; }
        public List<NotificationLicenseProductModel> Products { get; set; }

        public bool IsNetwork
        {
            get { return (Accessibility & LicenseFeatureAccessibility.Network) == LicenseFeatureAccessibility.Network; }
        }

        public bool IsRemoteDesktop
        {
            get { return (Accessibility & LicenseFeatureAccessibility.RemoteDesktop) == LicenseFeatureAccessibility.RemoteDesktop; }
        }

        public bool IsVirtualMachine
        {
            get { return (Accessibility & LicenseFeatureAccessibility.VirtualMachine) == LicenseFeatureAccessibility.VirtualMachine; }
        }

        public bool IsTrial
        {
            get { return LicenseType == LicenseModelType.Trial; }
        }

        public LicenseFeatureAccessibility Accessibility
        {
            get
            {
                // Starts with all three flags and ANDs in each product's flags, keeping only the
                // flags every product shares: Network|RemoteDesktop with Network gives Network.
                // With no products all three flags stay set, and a null Products throws from
                // Select.
                var accessibility = LicenseFeatureAccessibility.RemoteDesktop | LicenseFeatureAccessibility.Network | LicenseFeatureAccessibility.VirtualMachine;
                foreach (var license in Products.Select(x => x.Accessibility))
                {
                    accessibility &= license;
                }
                return accessibility;
            }
        }

        public LicenseModelType LicenseType
        {
            get
            {
                // A null or empty list gives Unknown, and so does any mix of types; two Trial
                // products give Trial, while Trial with any other type gives Unknown.
                if (Products == null || !Products.Any())
                {
                    return LicenseModelType.Unknown;
                }

                var baseProductType = Products.First().LicenseType;
                if (!Products.All(x => x.LicenseType == baseProductType))
                {
                    return LicenseModelType.Unknown;
                }

                return baseProductType;
            }
        }
    }
}
