/*
 * Treats a feature list as trial when no feature is locked or any has the trial id; an empty list
 * counts as trial, since All is then true.
 */
using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    public static class FeaturesExtensionMethods
    {
        public static bool IsTrialFeaturesList(this List<XmlFeature> xmlFeatureList)
        {
            return xmlFeatureList.All(x => x.Locked == false) || xmlFeatureList.Any(x => x.Id == FeatureInfo.TrialId);
        }
    }
}
