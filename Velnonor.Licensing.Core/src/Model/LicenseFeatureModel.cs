/*
 * Mutable view of one licensed feature, with nullable expiry, concurrency and trial duration.
 * LicenseFeatureModelComparer compares every property here, so a new property stays out of
 * equality unless it is added there too.
 */
using System;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Model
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
    }
}
