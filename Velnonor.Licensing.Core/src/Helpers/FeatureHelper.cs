/*
 * Tells whether a feature id is the trial id 999, given as an int or as the exact text "999";
 * padded text such as "0999" does not match.
 */
namespace Velnonor.Licensing.Core.Helpers
{
    public static class FeatureHelper
    {
        private const string _trialIdText = "999";
        private const int _trialId = 999;

        public static bool IsTrial(int featureId)
        {
            return featureId == _trialId;
        }

        public static bool IsTrial(string featureId)
        {
            return featureId == _trialIdText;
        }
    }
}
