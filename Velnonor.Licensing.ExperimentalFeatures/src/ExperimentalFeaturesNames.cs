/*
 * Toggleable features; each member's name must appear exactly as a line in the feature file.
 */
namespace Velnonor.Licensing.ExperimentalFeatures
{
    public enum ExperimentalFeaturesNames
    {
        Detach,
        TransferLicenses,
        RequestTrial,
        EnvironmentStaging,
        AutoUpdateTimer,
        AlwaysSendDriverStatusToAppManager,
        GefPostgreSql
    }
}
