namespace Velnonor.Licensing.UI.ViewModels
{
    using Velnonor.Licensing.Core.Infrastructure;
    using System;

    public class LicenseFeatureViewModel
    {
        /// <summary>
        /// Unique identifier of featur.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets name of feature.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets expiration date of the license/feature.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Gets or sets accessibility of the license.
        /// </summary>
        public LicenseFeatureAccessibility Accessibility { get; set; }
        public LicenseModelType LicenseType { get; set; }

        /// <summary>
        /// Gets or sets availability number of sessions for a floating license.
        /// </summary>
        public int? Concurrency { get; set; }

        /// <summary>
        /// Gets or sets whether the feature is detachable.
        /// </summary>
        public bool Detachable { get; set; }

        /// <summary>
        /// Gets or sets whether the feature can currently be detached.
        /// </summary>
        public bool DetachEnabled { get; set; }

        /// <summary>
        /// Whether this feature is currently usable by the application.
        /// </summary>
        public bool Usable { get; set; }

        /// <summary>
        /// Gets or sets the trial duration.
        /// </summary>
        public TimeSpan? TrialDuration { get; set; }

        public int? LoginCount { get; set; }

        public int? LoginLimit { get; set; }

        /// <summary>
        /// Trial status is inferred only from the feature Id being 999.
        /// </summary>
        public bool IsTrial => Id == 999;
    }
}
