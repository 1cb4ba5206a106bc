/*
 * Decides whether a list of XML features counts as a trial list, judged by each entry's Locked
 * flag and the trial feature Id.
 */
using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Sentinel.Model;

namespace ExtensionMethods
{
    public static class FeaturesExtensionMethods
    {
        public static bool IsTrialFeaturesList(this List<XmlFeature> xmlFeatureList)
        {
            // in case the list has been already verified
            if (xmlFeatureList.All(x => !x.Locked))
            {
                // An empty list also returns true here, because All holds with no elements.
                return true;
            }
            else
            {
                // With any locked entry, the list is trial only if some Id equals
                // FeatureInfo.TrialId as a string.
                return xmlFeatureList.Any(x => x.Id == FeatureInfo.TrialId.ToString());
            }
        }
    }
}
