/*
 * Describes one licensed product inside a notification. The Is* properties test single bits of the
 * Accessibility mask or compare LicenseType. ExpirationStatus is recomputed by
 * ExpirationDateHelper on each read, so none of these values are stored.
 */
using System;
using Velnonor.Licensing.Core.Helpers;

namespace Velnonor.Licensing.Core.Infrastructure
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
        public bool IsConcurrencyInconsistent
        {
            get
            {
                // Only network products need a concurrency value. A network product with a null
                // Concurrency is inconsistent; a non-network product never is.
                if (IsNetwork)
                {
                    return Concurrency == null;
                }
                return false;
            }
        }
        public ExpirationDateStatus ExpirationStatus
        {
            get
            {
                // A null ExpirationDate is passed on unchanged; how it is classified is left to
                // ExpirationDateHelper.
                return ExpirationDateHelper.GetExpirationStatus(ExpirationDate);
            }
        }
    }
}
