/*
 * Works out which versions of a named product line the local machine is entitled to. Both
 * GetLicenseInfo overloads take the enabled releases of that line and use
 * GetC2VListForNonTrialFeatures to collect the locked Sentinel host keys that carry each release's
 * features under two vendor codes. They post those keys as one query to the licensing server
 * through RequestUpdateProducts. The server's entitled products, found both directly under each
 * container and under its product keys, are then matched to the product name and recorded as
 * licenses. The server address lives in a static field set by the constructor, which
 * RequestUpdateProducts reads.
 */
using Newtonsoft.Json;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Logic.Dto;
using Velnonor.Licensing.Logic.Helpers;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Infrastructure;
using Velnonor.Licensing.Sentinel.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Key = Velnonor.Licensing.Core.ApiModel.Key;
using Product = Velnonor.Licensing.Core.ApiModel.Product;
using Velnonor.Licensing.Core.Profiles;
using Velnonor.Licensing.Core.ApiArgs;
using Velnonor.Licensing.Core.ApiModels;
using Velnonor.Licensing.Core.ApiModel;
using Velnonor.Licensing.Core.Helpers;
using Velnonor.Licensing.Core.Model;

namespace Velnonor.Licensing.Logic
{
    public class LicensingClient : ILicensingClient
    {
        /// <summary>
        /// Static, so every instance shares it and each new LicensingClient overwrites it;
        /// RequestUpdateProducts is static and reads it when building the request.
        /// </summary>
        private static string _serverAddress;

        public LicensingClient()
        {
            _serverAddress = new ServerArguments().ServerAddress;
        }

        /// <summary>
        /// Returns one Entitled license per matching server entry, in server order, and an empty
        /// license list when the product line has no enabled releases.
        /// </summary>
        public ILicenseInfo GetLicenseInfo(string productName)
        {
            LicenseInfo info = new LicenseInfo
            {
                ProductFlavour = productName,
            };

            // get available product releases for passed product line name ordered by version
            var productReleases = ReleasesHelper.GetProductReleases()
                .Where(pr => pr.ProductLine.Enabled && pr.ProductLine.Name.Equals(productName))
                .OrderBy(pr => new Version(pr.SalesforceProductVersion.Contains(".") ? pr.SalesforceProductVersion : pr.SalesforceProductVersion + ".0"))
                .ToList();

            // return default license info if no releases
            if (!productReleases.Any())
                return info;

            // get included feature ids for each product
            List<Key> c2vList = new List<Key>();
            // Each release contributes its host keys twice, once per vendor code, so the query
            // carries keys matched under either vendor.
            foreach (var pr in productReleases)
            {
                FeaturesList features = new FeaturesList(pr.Features);
                c2vList.AddRange(
                    GetC2VListForNonTrialFeatures(features, VendorCodes.VELNONORVendorCode.Item2).Distinct()
                );
                c2vList.AddRange(
                    GetC2VListForNonTrialFeatures(features, VendorCodes.BuildITVendorCode.Item2).Distinct()
                );
            }
            
            // Result blocks until the POST and deserialization finish; on a request error
            // RequestUpdateProducts still returns an object, with ResultStatus 2.
            LicenseUpdateEntitlementInformation release =  RequestUpdateProducts(new LicenseUpdateEntitlementQuery() { HostKeyData = c2vList }).Result;

            foreach (var pr in
                    release.EntitledContainers.SelectMany(ec => ec.EntitledProducts)) // from the EntitledContainers
            {
                // Container-level products are matched on SalesforceProductName, whereas the
                // product-key entries below are matched on ProductLineName.
                if (info.ProductFlavour.Equals(pr.SalesforceProductName))
                {
                    info.Licenses.Add(new License
                    {
                        SalesforceProductVersion = pr.SalesforceProductVersion,
                        Type = LicenseEntitlementType.Entitled
                    });
                }
            }

            foreach (var pr in
                    release.EntitledContainers.SelectMany(ec => ec.EntitledProductKeys).SelectMany(epk => epk.EntitledProducts)) // from the EntitledProductKeys
            {
                if (info.ProductFlavour.Equals(pr.ProductLineName))
                {
                    info.Licenses.Add(new License
                    {
                        SalesforceProductVersion = pr.SalesforceProductVersion,
                        Type = LicenseEntitlementType.Entitled
                    });
                }
            }

            return info;
        }

        /// <summary>
        /// Produces one license per requested version: all Unlicensed when the line has no enabled
        /// releases, otherwise Unentitled until a server entry with the same name and version marks
        /// it Entitled.
        /// </summary>
        public ILicenseInfo GetLicenseInfo(string productName, IEnumerable<string> commercialVersions)
        {
            var versions = commercialVersions.Select(v => new System.Version(v.Contains(".") ? v : v + ".0")).ToList();

            LicenseInfo info = new LicenseInfo
            {
                ProductFlavour = productName,
            };

            // get available product releases for passed product line name
            var productReleases = ReleasesHelper.GetProductReleases()
                .Where(pr => pr.ProductLine.Enabled && pr.ProductLine.Name.Equals(productName))
                .ToList();

            // are no product releases for the passed product line name?
            if (!productReleases.Any())
            {
                // no product releases for this product line so we are unlicensed for all versions
                foreach (var v in commercialVersions)
                {
                    // Version strings are stored as passed, not normalised.
                    info.Licenses.Add(new License { SalesforceProductVersion = v, Type = LicenseEntitlementType.Unlicensed });
                }

                return info;
            }

            // unentitled for all versions until the server reports an entitlement
            foreach (var v in commercialVersions)
            {
                // Seeding every requested version first lets the loops below change only Type
                // rather than add entries, so the result keeps the caller's order.
                info.Licenses.Add(new License { SalesforceProductVersion = v, Type = LicenseEntitlementType.Unentitled });
            }

            // get included feature ids for each product
            List<Key> c2vList = new List<Key>();
            foreach (var pr in productReleases)
            {
                FeaturesList features = new FeaturesList(pr.Features);
                c2vList.AddRange(
                    GetC2VListForNonTrialFeatures(features, VendorCodes.VELNONORVendorCode.Item2).Distinct()
                );
                c2vList.AddRange(
                    GetC2VListForNonTrialFeatures(features, VendorCodes.BuildITVendorCode.Item2).Distinct()
                );
            }

            LicenseUpdateEntitlementInformation release = RequestUpdateProducts(new LicenseUpdateEntitlementQuery() { HostKeyData = c2vList }).Result;
            foreach (var pr in
                    release.EntitledContainers.SelectMany(ec => ec.EntitledProducts)) // from the EntitledContainers
            {
                if (info.ProductFlavour.Equals(pr.SalesforceProductName))
                {
                    if (commercialVersions.Select(v => v.ToVersion()).Contains(pr.SalesforceProductVersion.ToVersion()))
                    {
                        // Only the first license with a matching version is changed, so a version
                        // passed twice leaves its second copy Unentitled.
                        info.Licenses.FirstOrDefault(l => l.SalesforceProductVersion.ToVersion() == pr.SalesforceProductVersion.ToVersion()).Type = LicenseEntitlementType.Entitled;
                    }
                }
            }

            foreach (var pr in
                    release.EntitledContainers.SelectMany(ec => ec.EntitledProductKeys).SelectMany(epk => epk.EntitledProducts)) // from the EntitledProductKeys
            {
                if (info.ProductFlavour.Equals(pr.ProductLineName))
                {
                    if (commercialVersions.Select(v => v.ToVersion()).Contains(pr.SalesforceProductVersion.ToVersion()))
                    {
                        info.Licenses.FirstOrDefault(l => l.SalesforceProductVersion.ToVersion() == pr.SalesforceProductVersion.ToVersion()).Type = LicenseEntitlementType.Entitled;
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Posts the query as JSON to api/v1/entitledupdates relative to _serverAddress and
        /// deserializes the response body. Any exception, including one from an invalid address or
        /// a malformed body, is caught and turned into a result whose SystemMessage holds the
        /// collected exception messages and whose ResultStatus is 2.
        /// </summary>
        private static async Task<LicenseUpdateEntitlementInformation> RequestUpdateProducts(LicenseUpdateEntitlementQuery args)
        {
            using (var client = new HttpClient())
            {
                var returnValue = new LicenseUpdateEntitlementInformation();

                try
                {
                    client.BaseAddress = new Uri(_serverAddress);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));  // ACCEPT header
                    var jsonContent = SerializationHelper.GetJsonContent(args);
                    var apiResult = await client.PostAsync("api/v1/entitledupdates", jsonContent).ConfigureAwait(false);
                    var textResult = await apiResult.Content.ReadAsStringAsync();
                    // Replaces the pre-built empty result, so a successful call returns whatever
                    // the server body contained.
                    returnValue = JsonConvert.DeserializeObject<LicenseUpdateEntitlementInformation>(textResult);
                }
                catch (Exception ex)
                {
                    returnValue.SystemMessage = ExceptionHelper.GetAllMessages(ex);
                    returnValue.ResultStatus = 2;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Asks Sentinel for the hosts holding a release's included features for one vendor code
        /// and rebuilds a Key for each qualifying host key, keeping only the products that pass the
        /// feature filter.
        /// </summary>
        private List<Key> GetC2VListForNonTrialFeatures(FeaturesList features, string vendorCode)
        {
            List<Key> c2vList = new List<Key>();

            var hasp = XmlUtil.GetHaspInfo(SentinelLicenseManager.FindFeatures(features.IncludedFeaturesIds, true, vendorCode));

            foreach (var key in hasp.Hosts.SelectMany(x => x.HostKeys))
            {
                // everything in the hasp should be locked
                if (key.Product.SelectMany(z => z.Features).All(f => f.Locked))
                {
                    Key item = new Key { Id = key.Id, Type = key.Type };
                    item.Product = new List<Product>();
                    foreach (var product in key.Product)
                    {
                        // Non-numeric ids map to -1 and are dropped, as are zero ids, so the ids
                        // "12", "abc" and "0" give [12].
                        List<int> featureIds = product.Features.Select(z => { int i; return Int32.TryParse(z.Id, out i) ? i : -1; }).Where(x => x > 0).ToList();
                        bool hasIncludedFeatures = ListHelper<int>.ContainsAllItems(featureIds, features.IncludedFeaturesIds);
                        // A single excluded feature id on a product is enough to leave that
                        // product out, even when the included check passes.
                        bool hasExcludedFeatures = featureIds.Intersect(features.ExcludedFeaturesIds).Any();


                        if (hasIncludedFeatures && !hasExcludedFeatures)
                        {
                            item.Product.Add(new Product
                            {
                                Id = product.Id,
                                Name = product.Name,
                                Feature = product.Features.Select(f => new Feature
                                {
                                    Id = f.Id,
                                    Name = f.Name,
                                }).ToList()
                            });
                        }
                    }

                    // Keys left with no qualifying products are not sent to the server.
                    if (item.Product.Any())
                        c2vList.Add(item);
                }
            }

            return c2vList;
        }
    }

    public static class ProductLineExtensions
    {
        public static Version ToVersion(this string textVersion)
        {
            var c = new Version();
            Version.TryParse(textVersion, out c);
            if (c == null)
            {
                // try the other way
                Version.TryParse(textVersion + ".0.0.0", out c);
            }
            return c;
        }
    }
}
