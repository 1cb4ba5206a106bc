/*
 * Holds one feature entry as used in LicenseProductModel.Features: its id, name, optional expiry,
 * accessibility, license type, optional concurrency and trial length, detach and usability flags,
 * and optional login limit and count. Nothing here fills in defaults.
 */
using System;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class LicenseFeatureModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public LicenseFeatureAccessibility Accessibility { get; set; }

        public LicenseModelType LicenseType { get; set; }

        public int? Concurrency { get; set; }

        public bool Detachable { get; set; }

        public bool Usable { get; set; }

        public TimeSpan? TrialDuration { get; set; }

        public bool DetachEnabled { get; set; }

        public int? LoginLimit { get; set; }

        public int? LoginCount { get; set; }
    }
}
