using System;
using Velnonor.Licensing.Core;

namespace Velnonor.Licensing.Sentinel.Model
{
    /// <summary>
    /// Provides information about a <see cref="LicenseType.Perpetual"/> 
    /// or a <see cref="LicenseType.Trial"/> feature.
    /// </summary>
    internal class FeatureLicenseInfo
    {
        /// <summary>
        /// The feature Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// True if it's a <see cref="LicenseType.Trial"/> license.
        /// </summary>
        public bool IsTrial { get; set; }

        /// <summary>
        /// The type of license.
        /// </summary>
        public LicenseType LicenseType { get; set; }

        /// <summary>
        /// Gives the state of the license of a <see cref="FeatureLicenseInfo"/>.
        /// </summary>
        public LicenseState LicenseState { get; set; }

        /// <summary>
        /// Gives whether this feature can be used.
        /// True if it's locked or it's a (not expired) <see cref="LicenseType.Perpetual"/>,
        /// otherwise it's false.
        /// </summary>
        public bool Usable { get; set; }


        /// <summary>
        /// True if it's <see cref="LicenseState.Started"/> and it's <see cref="Usable"/>, othwerwise false.
        /// </summary>
        public bool CanLogIn => LicenseState == LicenseState.Started && Usable;

        /// <summary>
        /// Creates a new <see cref="FeatureLicenseInfo"/> from a <see cref="XmlFeature"/>.
        /// </summary>
        /// <param name="feature">The feature from which to create a <see cref="FeatureLicenseInfo"/>.</param>
        /// <returns>The newly created <see cref="FeatureLicenseInfo"/>.</returns>
        public static FeatureLicenseInfo FromXmlFeature(XmlFeature feature)
        {
            // Expired takes precedence over started here; a trial that has not yet begun is
            // downgraded to NotStarted below, even if the expired flag is also set.
            var licenseState = feature.Expired ? LicenseState.Expired : LicenseState.Started;
            var licenseType = LicenseType.Perpetual;

            // The comparison ignores case, so "Trial" and "TRIAL" count as trial. A null
            // license_type attribute throws here.
            if (feature.LicenseType.ToLower() == "trial")
            {
                // Only trial features are checked for the "uninitialized" start time. A perpetual
                // feature keeps the state derived from its expired flag.
                if (feature.TimeStart == "uninitialized")
                {
                    licenseState = LicenseState.NotStarted;
                }

                // A locked trial is reported as perpetual, so IsTrial is false for it even though
                // the XML says trial.
                licenseType = feature.Locked ? LicenseType.Perpetual : LicenseType.Trial;
            }

            // Usable is copied as reported and is not recomputed from the state, so CanLogIn needs
            // both Started and this flag.
            return new FeatureLicenseInfo
            {
                Id = feature.Id,
                IsTrial = licenseType == LicenseType.Trial,
                LicenseType = licenseType,
                LicenseState = licenseState,
                Usable = feature.Usable
            };
        }
    }
}
