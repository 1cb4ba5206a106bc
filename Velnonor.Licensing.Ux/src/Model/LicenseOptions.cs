using Velnonor.Licensing.Core;

namespace Velnonor.Licensing.Ux.Model
{
    /// <summary>
    ///     License options that configure behavior of UI and licensing dialog.
    /// </summary>
    public class LicenseOptions
    {
        /// <summary>
        /// Defaults listed in the property remarks are set here; the remaining flags keep the bool
        /// default false.
        /// </summary>
        public LicenseOptions()
        {
            // Greedy is the default strategy for selecting licenses during application start.
            FeatureOccupationStrategy = FeatureOccupationStrategy.Greedy;
            // Trial start and the update-all option are enabled unless the caller turns them off.
            CanStartTrial             = true;
            IsUpdateAllOptionVisible  = true;
        }

        /// <summary>
        ///     Gets or sets strategy of selecting licenses during start of application.
        /// </summary>
        /// <remarks>
        ///     Default <see cref="FeatureOccupationStrategy.Greedy"/>.
        /// </remarks>
        public FeatureOccupationStrategy FeatureOccupationStrategy { get; set; }

        /// <summary>
        ///     Gets or sets availability of releasing occupied licenses.
        /// </summary>
        /// <remarks>
        ///     Default <c>false</c>.
        /// </remarks>
        public bool CanReleaseOccupiedLicenses { get; set; }

        /// <summary>
        ///     Gets or sets availability to change features and scopes of server.
        /// </summary>
        /// <remarks>
        ///     Default <c>false</c>.
        /// </remarks>
        public bool CanChangeLicenseSettings { get; set; }

        /// <summary>
        ///     Gets of sets availability to start trial.
        /// </summary>
        /// <remarks>
        ///     Default <c>true</c>.
        /// </remarks>
        public bool CanStartTrial { get; set; }

        /// <summary>
        ///     Indicates that the option for updating all licenses with one click should be available.
        /// </summary>
        /// <remarks>
        ///     Default <c>true</c>.
        /// </remarks>
        public bool IsUpdateAllOptionVisible { get; set; }
    }
}
