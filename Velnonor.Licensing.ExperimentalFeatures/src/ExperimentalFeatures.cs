/*
 * Switchable features, each looked up by its exact name among the file's lines.
 */
namespace Velnonor.Licensing.ExperimentalFeatures
{
    public enum ExperimentalFeatures
    {
        Detach,
        SearchBar,
        TranslationOption,
        TransferLicenses,
        RequestTrial,
        EnvironmentStaging,
        SoftwareUpdates,
    }
}
