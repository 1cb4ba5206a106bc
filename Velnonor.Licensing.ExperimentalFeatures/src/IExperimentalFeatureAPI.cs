/*
 * Lets callers ask whether one experimental feature is switched on.
 */
namespace Velnonor.Licensing.ExperimentalFeatures
{
    public interface IExperimentalFeatureAPI
    {
        bool GetIsActive(ExperimentalFeatures feature);
    }
}
