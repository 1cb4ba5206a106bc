/*
 * Pairs a Salesforce product version with a license entitlement type.
 */
using Velnonor.Licensing.Core.Entities;

namespace Velnonor.Licensing.Logic
{
    public class License : ILicense
    {
        public string SalesforceProductVersion { get; set; }

        public LicenseEntitlementType Type { get; set; }
    }
}
