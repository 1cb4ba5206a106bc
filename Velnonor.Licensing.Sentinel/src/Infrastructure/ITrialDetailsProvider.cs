/*
 * Declares a lookup of trial state in a license context at a given time.
 */
using System;
using Velnonor.Licensing.Core;

namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    public interface ITrialDetailsProvider
    {
        TemporaryFeatureInfo GetTrialDetails(string licenseContext, int trialFeatureId, int trialLength, DateTime dateTimeNow);
    }
}
