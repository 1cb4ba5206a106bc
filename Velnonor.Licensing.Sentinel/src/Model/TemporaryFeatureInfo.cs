using System;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Provides temporary information about a feature.
    /// </summary>
    public class TemporaryFeatureInfo
    {
        /// <summary>
        /// The feature Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The state of execution.
        /// </summary>
        public LicenseState State { get; set; }

        /// <summary>
        /// The type of license.
        /// </summary>
        public LicenseType LicenseType { get; set; }

        /// <summary>
        /// The start date.
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// The end date.
        /// </summary>
        public DateTime FinishDate { get; set; }

        /// <summary>
        /// The total days.
        /// </summary>
        public int TotalDays { get; set; }

        /// <summary>
        /// The days left.
        /// </summary>
        public int DaysLeft { get; set; }
    }
}
