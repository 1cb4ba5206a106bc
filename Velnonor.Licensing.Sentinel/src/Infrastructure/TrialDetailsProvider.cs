/*
 * Works out the trial state of a license context. GetTrialDetails parses the context XML into HASP
 * info, prunes it to trial products, turns each matching trial feature into a
 * TemporaryFeatureInfo, sorts these by state and returns the first, so the sort order decides
 * which key's trial is reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    public class TrialDetailsProvider : ITrialDetailsProvider
    {
        public TemporaryFeatureInfo GetTrialDetails(string licenseContext, int trialFeatureId, int trialLength, DateTime dateTimeNow)
        {
            var haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(licenseContext);

            KeepOnlyTrialProducts(haspInfo, FeatureInfo.TrialId.ToString());

            var trialInfos = GetAllTrialInfos(haspInfo, trialFeatureId, trialLength, dateTimeNow);

            // List.Sort is not stable, so entries the comparer calls equal come out in no set
            // order.
            trialInfos.Sort(TrialStateComparer);

            // Never null, because GetAllTrialInfos always returns at least one entry.
            return trialInfos.FirstOrDefault();
        }

        private void KeepOnlyTrialProducts(XmlHaspInfo haspInfo, string trialFeatureId)
        {
            foreach (var host in haspInfo.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        if (!product.Features.IsTrialFeaturesList())
                        {
                            // Features are cleared rather than products removed here, since
                            // removing from hostKey.Product while iterating it would throw.
                            product.Features.Clear();
                        }
                    }

                    // Products left empty, including any that had no features at all, are dropped,
                    // then empty host keys, then empty hosts, so no empty branch remains.
                    hostKey.Product.RemoveAll(x => x.Features.Count == 0);
                }

                host.HostKeys.RemoveAll(x => x.Product.Count == 0);
            }

            haspInfo.Hosts.RemoveAll(x => x.HostKeys.Count == 0);
        }

        private int TrialStateComparer(TemporaryFeatureInfo f1, TemporaryFeatureInfo f2)
        {
            // Preference order is RecentlyExpired, Started, Expired, None; a state missing from
            // the list gets index -1 and sorts before all of them.
            var haspStates = new List<LicenseState>
                {
                    LicenseState.RecentlyExpired,
                    LicenseState.Started,
                    LicenseState.Expired,
                    LicenseState.None
                };
            var f1Index = haspStates.IndexOf((f1.State));
            var f2Index = haspStates.IndexOf((f2.State));

            // Tie-break when f1 is a Trial in Expired or RecentlyExpired and both states match:
            // the later FinishDate sorts first, so trials ending on the 10th and the 5th put the
            // 10th first.
            if (f1Index.CompareTo(f2Index) == 0 && f1.LicenseType == LicenseType.Trial)
            {
                if (f1.State == LicenseState.Expired || f1.State == LicenseState.RecentlyExpired)
                {
                    if (f1.FinishDate > f2.FinishDate) return -1;
                    if (f1.FinishDate < f2.FinishDate) return 1;
                }
            }

            return f1Index.CompareTo(f2Index);
        }

        private List<TemporaryFeatureInfo> GetAllTrialInfos(XmlHaspInfo info, int trialFeatureId, int trialLength, DateTime dateTimeNow)
        {
            var infos = new List<TemporaryFeatureInfo>();

            foreach (var host in info.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        foreach (var feature in product.Features)
                        {
                            if (product.Features.IsTrialFeaturesList() && feature.Id == trialFeatureId)
                            {
                                infos.Add(ModelHelper.GetTemporaryFeatureInfo(feature, dateTimeNow));
                            }
                        }
                    }
                }
            }

            // If no trial feature was found, an entry with state None and the full trialLength as
            // days left is added so the caller always gets a result.
            if (infos.Count < 1)
            {
                var trialInfoExpired = new TemporaryFeatureInfo { State = LicenseState.None, DaysLeft = trialLength };
                infos.Add(trialInfoExpired);
            }

            return infos;
        }
    }
}
