/*
 * Lets callers ask whether a named feature is switched on.
 */
namespace Velnonor.Licensing.ExperimentalFeatures
{
    public interface IExperimentalFeature
    {
        bool GetIsActive(ExperimentalFeaturesNames feature);
    }
}
