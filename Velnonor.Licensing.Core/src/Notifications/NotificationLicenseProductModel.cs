/*
 * Per-product notification view. It exposes accessibility flags, trial state, a concurrency check
 * and an expiration status, each derived from the stored fields on every read.
 */
using System;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Notifications
{
    public class NotificationLicenseProductModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public LicenseFeatureAccessibility Accessibility { get; set; }

        public LicenseModelType LicenseType { get; set; }

        public int? Concurrency { get; set; }

        public TimeSpan? TrialDuration { get; set; }

        public bool IsNetwork => (Accessibility & LicenseFeatureAccessibility.Network) == LicenseFeatureAccessibility.Network;

        public bool IsRemoteDesktop => (Accessibility & LicenseFeatureAccessibility.RemoteDesktop) == LicenseFeatureAccessibility.RemoteDesktop;

        public bool IsVirtualMachine => (Accessibility & LicenseFeatureAccessibility.VirtualMachine) == LicenseFeatureAccessibility.VirtualMachine;

        public bool IsTrial => LicenseType == LicenseModelType.TimePeriod;

        /// <summary>
        /// True when the Network flag is set but no concurrency value was given. A product with
        /// Network and Concurrency 5 gives false.
        /// </summary>
        public bool IsConcurrencyInconsistent => IsNetwork && !Concurrency.HasValue;

        /// <summary>
        /// Passes a possibly null ExpirationDate to ExpirationDateHelper on each read.
        /// </summary>
        public ExpirationDateStatus ExpirationStatus => ExpirationDateHelper.GetExpirationStatus(ExpirationDate);
    }
}
