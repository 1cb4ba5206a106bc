/*
 * Selects licensed products from license XML that is deserialized into an XmlHaspInfo tree of
 * hosts, host keys, products and features. Callers first discover the products that match a
 * feature. They then map requested products onto XML products, split the XML into single-product
 * slices in the order started, locked-not-started and unlocked-not-started, and turn those slices
 * into scope strings. Most steps prune the tree in place with filter predicates and then drop
 * branches left empty, so the order of filtering and cleaning matters. GetHaspInfosInOrder
 * consumes the XmlHaspInfo passed to it, removing each product it hands back.
 */
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Comparers;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Sentinel.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Sentinel.Infrastructure
{
    public class ProductDiscoverer : IProductDiscoverer
    {
        /// <summary>
        /// Returns the products of the one host key that holds the most products matching the
        /// requested feature in the requested lock state. The helper turns a null key into an empty
        /// list.
        /// </summary>
        public List<LicenseProduct> GetProductsFromContext(LicenseFeature feature, string licenseContext, bool isLocked)
        {
            XmlHaspInfo haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(licenseContext);

            // Each filter pass only narrows the tree, and hosts left empty are cleaned afterwards,
            // so the lock filter and the feature filter combine as a logical AND.
            if (isLocked)
            {
                ListFilterHelper.ApplyFilterToFeatures(haspInfo, ListFilterHelper.FeatureIsLocked);
            }
            else
            {
                ListFilterHelper.ApplyFilterToFeatures(haspInfo, ListFilterHelper.FeatureIsUnlockedPredicate);
            }

            FeatureFilterHelper featureHelper = new FeatureFilterHelper(feature);

            // This second pass keeps only features that match the requested feature, so the key
            // chosen below is ranked by products relevant to this feature alone.
            ListFilterHelper.ApplyFilterToFeatures(haspInfo, featureHelper.FeatureIsFeatureToFind);
            ListFilterHelper.CleanEmptyHosts(haspInfo);

            // The key is ranked on the filtered tree, but only its id is carried over to the
            // lookup below.
            string keyId = ListFilterHelper.GetKeyIdWithMostProducts(haspInfo);

            //If its not locked is because we want the unlocked products. When we build the xmlhaspinfo without the features filter we also do not
            //filter the product_name, so we can get the unlocked products and also the locked ones that would be useful later on.
            if (!isLocked)
            {
                haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(licenseContext);
            }

            // For a locked request this key still holds only locked matching features. For an
            // unlocked request it comes from the freshly deserialized tree and holds every product
            // on that key.
            XmlHostKey hostKey = ListFilterHelper.GetHostKeyById(haspInfo, keyId);

            return ProductDiscovererHelper.GetProductsFromHostKey(hostKey);
        }

        /// <summary>
        /// Rebuilds haspInfo from licenseContext through the ref parameter, so the caller gets the
        /// same pruned, sorted tree that the returned dictionary's values point into. Keys are
        /// LicenseProduct ids. Products with no matching XML product are left out, and
        /// Dictionary.Add throws if two input products share an id.
        /// </summary>
        public Dictionary<int, XmlProduct> GetMappedProducts(IEnumerable<LicenseProduct> products, string licenseContext, int trialId, ref XmlHaspInfo haspInfo)
        {
            haspInfo = XmlUtil.Deserialize<XmlHaspInfo>(licenseContext);
            KeepOnlyUsableProducts(haspInfo);
            // Sorting happens before mapping because the mapping takes the first match in
            // host-then-key order.
            SortProducts(haspInfo);

            // Range pruning runs only when some requested feature has MaxId above zero; otherwise
            // every usable product stays a candidate.
            if (ProductListContainsRangeFeatures(products))
            {
                EliminateXmlProductsOutOfRange(haspInfo, products);
            }

            return GetMappedProductsInternal(products, haspInfo, trialId);
        }

        /// <summary>
        /// Concatenates three phases in priority order. Each phase removes what it returns from
        /// haspInfo, so a product claimed as started is never offered again as not started. The
        /// caller's haspInfo is left holding only what no phase claimed.
        /// </summary>
        public List<XmlHaspInfo> GetHaspInfosInOrder(IEnumerable<LicenseFeature> features, XmlHaspInfo haspInfo)
        {
            List<XmlHaspInfo> list = new List<XmlHaspInfo>();

            list.AddRange(GetStartedProducts(features, haspInfo));
            list.AddRange(GetLockedNotStartedProducts(features, haspInfo));
            list.AddRange(GetUnlockedNotStartedProducts(features, haspInfo));

            return list;
        }

        public List<ProductScopeResult> GetProductScopes(IEnumerable<LicenseFeature> features, List<XmlHaspInfo> infoList)
        {
            // Flattens the scopes of every slice and keeps the slice order.
            return infoList.SelectMany(x => GetProductScopes(x)).ToList();
        }

        /// <summary>
        /// Yields one scope per product, walking hosts, then keys, then products.
        /// </summary>
        public List<ProductScopeResult> GetProductScopes(XmlHaspInfo haspInfo)
        {
            List<ProductScopeResult> list = new List<ProductScopeResult>();

            foreach (XmlHost host in haspInfo.Hosts)
            {
                foreach (XmlHostKey haspKey in host.HostKeys)
                {
                    foreach (XmlProduct product in haspKey.Product)
                    {
                        list.Add(GetProductScope(host, haspKey, product));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Builds the scope of the first product under the first key of the first host. If any
        /// level is empty, the result keeps a null Scope, Host, HostKey and Product.
        /// </summary>
        public ProductScopeResult GetProductScope(XmlHaspInfo haspInfo)
        {
            ProductScopeResult result = new ProductScopeResult();
            XmlHost host = haspInfo.Hosts.FirstOrDefault();

            if (host == null)
            {
                return result;
            }

            XmlHostKey hostKey = host.HostKeys.FirstOrDefault();

            if (hostKey == null)
            {
                return result;
            }

            XmlProduct product = hostKey.Product.FirstOrDefault();

            if (product == null)
            {
                return result;
            }

            result = GetProductScope(host, hostKey, product);

            return result;
        }

        /// <summary>
        /// Repeatedly carves single-product slices out of sourceInfo. Each pass filters a clone to
        /// usable, unlocked trial or temporary features whose TimeStart is not numeric, reduces the
        /// clone to one product that has every requested feature, and then removes that product
        /// from sourceInfo. The loop ends when a clone has no hosts left.
        /// </summary>
        private IEnumerable<XmlHaspInfo> GetUnlockedNotStartedProducts(IEnumerable<LicenseFeature> features, XmlHaspInfo sourceInfo)
        {
            List<XmlHaspInfo> list = new List<XmlHaspInfo>();
            // Filtering a clone keeps sourceInfo untouched until a product is actually claimed.
            XmlHaspInfo info = (XmlHaspInfo)sourceInfo.Clone();

            ListFilterHelper.ApplyFilterToFeatures(info, FeatureIsUnlockedNotStartedPredicate);
            ReduceToSingleProduct(info, features);

            while (info.Hosts.Any())
            {
                list.Add(info);
                sourceInfo.Remove(info);
                // Drops hosts emptied by the removal before the next clone is taken.
                ListFilterHelper.CleanEmptyHosts(sourceInfo);

                info = (XmlHaspInfo)sourceInfo.Clone();
                ListFilterHelper.ApplyFilterToFeatures(info, FeatureIsUnlockedNotStartedPredicate);
                ReduceToSingleProduct(info, features);
            };

            return list;
        }

        /// <summary>
        /// Same carving loop as GetUnlockedNotStartedProducts, but it keeps usable, locked trial or
        /// temporary features whose TimeStart is not numeric.
        /// </summary>
        private IEnumerable<XmlHaspInfo> GetLockedNotStartedProducts(IEnumerable<LicenseFeature> features, XmlHaspInfo sourceInfo)
        {
            List<XmlHaspInfo> list = new List<XmlHaspInfo>();
            XmlHaspInfo info = (XmlHaspInfo)sourceInfo.Clone();

            ListFilterHelper.ApplyFilterToFeatures(info, FeatureIsLockedNotStartedPredicate);
            ReduceToSingleProduct(info, features);

            while (info.Hosts.Any())
            {
                list.Add(info);
                sourceInfo.Remove(info);
                ListFilterHelper.CleanEmptyHosts(sourceInfo);

                info = (XmlHaspInfo)sourceInfo.Clone();
                ListFilterHelper.ApplyFilterToFeatures(info, FeatureIsLockedNotStartedPredicate);
                ReduceToSingleProduct(info, features);
            };

            return list;
        }

        /// <summary>
        /// Same carving loop, keeping features that are already running: perpetual or expiration,
        /// or trial or temporary with a numeric TimeStart. It runs first in GetHaspInfosInOrder, so
        /// started products are claimed before either not-started phase.
        /// </summary>
        private IEnumerable<XmlHaspInfo> GetStartedProducts(IEnumerable<LicenseFeature> features, XmlHaspInfo sourceInfo)
        {
            List<XmlHaspInfo> list = new List<XmlHaspInfo>();
            XmlHaspInfo info = (XmlHaspInfo)sourceInfo.Clone();

            ListFilterHelper.ApplyFilterToFeatures(info, FeatureIsStartedPredicate);
            ReduceToSingleProduct(info, features);

            while (info.Hosts.Any())
            {
                list.Add(info);
                sourceInfo.Remove(info);
                ListFilterHelper.CleanEmptyHosts(sourceInfo);

                info = (XmlHaspInfo)sourceInfo.Clone();
                ListFilterHelper.ApplyFilterToFeatures(info, FeatureIsStartedPredicate);
                ReduceToSingleProduct(info, features);
            };

            return list;
        }

        /// <summary>
        /// Narrows haspInfo to the candidates that can serve every requested feature and then,
        /// unless reduceToSmallerProduct is false, to the one with the fewest features. Example:
        /// with products A (3 features) and B (5 features) both covering the request, only A is
        /// left.
        /// </summary>
        private void ReduceToSingleProduct(XmlHaspInfo haspInfo, IEnumerable<LicenseFeature> requestedFeatures, bool reduceToSmallerProduct = true)
        {
            //Remove invalid features
            ListFilterHelper.ApplyFilterToFeatures(haspInfo, FeatureIsUsablePredicate);
            ListFilterHelper.CleanEmptyHosts(haspInfo);

            // Products are collected first and removed afterwards, so the nested foreach loops
            // never enumerate a list that is being changed.
            List<XmlProduct> productsToRemove = GetProductsToRemove(haspInfo, requestedFeatures);

            RemoveProducts(haspInfo, productsToRemove);
            ListFilterHelper.CleanEmptyHosts(haspInfo);

            ListFilterHelper.CleanEmptyHosts(haspInfo);

            if (!reduceToSmallerProduct)
            {
                return;
            }

            XmlProduct smallerProduct = GetSmallerProduct(haspInfo);

            KeepOnlyOneProduct(haspInfo, smallerProduct);
        }

        /// <summary>
        /// A product is kept only if each requested feature matches at least one of its features,
        /// by id or by id range. An empty request keeps every product, because All is true on an
        /// empty sequence.
        /// </summary>
        private List<XmlProduct> GetProductsToRemove(XmlHaspInfo haspInfo, IEnumerable<LicenseFeature> requestedFeatures)
        {
            List<XmlProduct> productsToRemove = new List<XmlProduct>();

            foreach (XmlHost host in haspInfo.Hosts)
            {
                foreach (XmlHostKey hostKey in host.HostKeys)
                {
                    foreach (XmlProduct product in hostKey.Product)
                    {
                        if (!ProductContainsAllFeatures(product, requestedFeatures))
                        {
                            productsToRemove.Add(product);
                        }
                    }
                }
            }

            return productsToRemove;
        }

        private static void RemoveProducts(XmlHaspInfo haspInfo, List<XmlProduct> productsToRemove)
        {
            foreach (XmlHost host in haspInfo.Hosts)
            {
                foreach (XmlHostKey hostKey in host.HostKeys)
                {
                    // Removal goes through List.Contains, so it relies on XmlProduct's Equals.
                    hostKey.Product.RemoveAll(productsToRemove.Contains);
                }
            }
        }

        private static ProductScopeResult GetProductScope(XmlHost host, XmlHostKey haspKey, XmlProduct product)
        {
            // The scope names one product on one key on one license-manager host.
            return new ProductScopeResult
            {
                Scope = $"<haspscope><license_manager hostname = \"{host.HostName}\"><hasp id=\"{haspKey.Id}\"><product id=\"{product.Id}\" /></hasp></license_manager></haspscope>",
                Host = host,
                HostKey = haspKey,
                Product = product
            };
        }

        /// <summary>
        /// Maps each requested product to the first XML product that holds its started features and
        /// whose lock state fits the product's IsLocked flag.
        /// </summary>
        private Dictionary<int, XmlProduct> GetMappedProductsInternal(IEnumerable<LicenseProduct> products, XmlHaspInfo haspInfo, int trialId)
        {
            Dictionary<int, XmlProduct> dict = new Dictionary<int, XmlProduct>();

            foreach (LicenseProduct product in products)
            {
                LicenseFeature first = product.Features.FirstOrDefault(x => x.Id == trialId || (x.MinId <= trialId && !(x.MaxId < trialId)));

                XmlProduct xmlProduct = GetXmlProductContainingFeaturesRng(product.Features, haspInfo, product.IsLocked);
                if (xmlProduct != null)
                {
                    dict.Add(product.Id, xmlProduct);
                }
            }

            return dict;
        }

        private static XmlProduct GetXmlProductContainingFeaturesRng(List<LicenseFeature> list, XmlHaspInfo haspInfo, bool isLocked)
        {
            // Search order is host, then key, then product, so the sort in GetMappedProducts
            // decides which product wins a tie. Null means no product qualifies.
            foreach (XmlHost host in haspInfo.Hosts)
            {
                foreach (XmlHostKey hostKey in host.HostKeys)
                {
                    foreach (XmlProduct xmlProduct in hostKey.Product)
                    {
                        if (xmlProduct.ContainsStartedFeaturesRng(list) && xmlProduct.LockedStateIsValid(isLocked))
                        {
                            return xmlProduct;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A product loses its features only when every one of them is unusable, or unlocked with
        /// TimeStart "uninitialized". A product with even one other feature keeps all its features,
        /// unusable ones included. Example: {unusable, perpetual} stays intact, while {unusable,
        /// unlocked uninitialized trial} is cleared and the product dropped.
        /// </summary>
        private static void KeepOnlyUsableProducts(XmlHaspInfo haspInfo)
        {
            foreach (XmlHost host in haspInfo.Hosts)
            {
                foreach (XmlHostKey hostKey in host.HostKeys)
                {
                    foreach (XmlProduct product in hostKey.Product)
                    {
                        if (product.Features.All(x => !x.Usable || (x.TimeStart == "uninitialized" && !x.Locked)))
                        {
                            product.Features.RemoveAll(x => !x.Usable || (x.TimeStart == "uninitialized" && !x.Locked));
                        }
                    }

                    // Empty products, then empty keys, then empty hosts are removed, each only
                    // after the level below has been pruned.
                    hostKey.Product.RemoveAll(x => x.Features.Count == 0);
                }

                host.HostKeys.RemoveAll(x => x.Product.Count == 0);
            }

            haspInfo.Hosts.RemoveAll(x => x.HostKeys.Count == 0);
        }

        private static void SortProducts(XmlHaspInfo haspInfo)
        {
            // Hosts, and the keys within each host, are ordered by the custom comparers; products
            // keep their order.
            haspInfo.Hosts.Sort(CustomComparers.HostScopeComparison);
            foreach (XmlHost host in haspInfo.Hosts)
            {
                host.HostKeys.Sort(CustomComparers.HostKeyTypeComparison);
            }
        }

        private static bool ProductListContainsRangeFeatures(IEnumerable<LicenseProduct> products)
        {
            // A feature counts as a range feature when its MaxId is above zero.
            return products.SelectMany(x => x.Features).Any(x => x.MaxId > 0);
        }

        private void EliminateXmlProductsOutOfRange(XmlHaspInfo haspInfo, IEnumerable<LicenseProduct> products)
        {
            List<LicenseFeature> rangeFeatures = products.SelectMany(x => x.Features).Where(x => x.MaxId > 0).ToList();

            // Indices run backward so that RemoveAt never shifts an entry not yet visited. A key
            // or host is dropped as soon as its last child is gone.
            for (int i = haspInfo.Hosts.Count - 1; i >= 0; i--)
            {
                XmlHost host = haspInfo.Hosts[i];
                for (int j = host.HostKeys.Count - 1; j >= 0; j--)
                {
                    XmlHostKey hostKey = host.HostKeys[j];
                    for (int k = hostKey.Product.Count - 1; k >= 0; k--)
                    {
                        if (XmlProductBelongsToRange(hostKey.Product[k], rangeFeatures))
                        {
                            continue;
                        }

                        hostKey.Product.RemoveAt(k);
                    }

                    if (hostKey.Product.Count == 0)
                    {
                        host.HostKeys.RemoveAt(j);
                    }
                }

                if (host.HostKeys.Count == 0)
                {
                    haspInfo.Hosts.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Returns true when any feature id of the XML product lies within MinId..MaxId (both ends
        /// included) of any range feature. Example: a range of 100..199 keeps a product with
        /// feature 150 and drops one whose only feature is 200.
        /// </summary>
        private static bool XmlProductBelongsToRange(XmlProduct xmlProduct, List<LicenseFeature> rangeFeatures)
        {
            bool belongsToRng = false;
            foreach (LicenseFeature licenseFeature in rangeFeatures)
            {
                foreach (XmlFeature feature in xmlProduct.Features)
                {
                    if (feature.Id >= licenseFeature.MinId && feature.Id <= licenseFeature.MaxId)
                    {
                        belongsToRng = true;
                        break;
                    }
                }

                if (belongsToRng)
                {
                    break;
                }
            }

            return belongsToRng;
        }

        /// <summary>
        /// Returns the product with the fewest features. Because the test is &lt;=, a tie goes to
        /// the last product visited, and an empty tree yields null.
        /// </summary>
        private static XmlProduct GetSmallerProduct(XmlHaspInfo haspInfo)
        {
            int smallestFeatureCounter = 9999;
            XmlProduct smallerProduct = null;

            foreach (XmlHost host in haspInfo.Hosts)
            {
                foreach (XmlHostKey hostKey in host.HostKeys)
                {
                    foreach (XmlProduct product in hostKey.Product)
                    {
                        if (product.Features.Count <= smallestFeatureCounter)
                        {
                            smallestFeatureCounter = product.Features.Count;
                            smallerProduct = product;
                        }
                    }
                }
            }

            return smallerProduct;
        }

        /// <summary>
        /// A TimeStart counts as started when it parses as an int.
        /// </summary>
        private bool IsNumericValue(string text)
        {
            int result;
            return int.TryParse(text, out result);
        }

        private void KeepOnlyOneProduct(XmlHaspInfo haspInfo, string productName)
        {
            for (int i = haspInfo.Hosts.Count - 1; i >= 0; i--)
            {
                XmlHost host = haspInfo.Hosts[i];

                KeepOnlyOneProduct(host, productName);
            }
        }

        /// <summary>
        /// Keeps only the products equal to smallerProduct, then drops the keys and hosts this
        /// empties.
        /// </summary>
        private static void KeepOnlyOneProduct(XmlHaspInfo haspInfo, XmlProduct smallerProduct)
        {
            foreach (XmlHost host in haspInfo.Hosts)
            {
                foreach (XmlHostKey hostKey in host.HostKeys)
                {
                    hostKey.Product.RemoveAll(x => x.Equals(smallerProduct) == false);
                }

                host.HostKeys.RemoveAll(x => x.Product.Count == 0);
            }

            haspInfo.Hosts.RemoveAll(x => x.HostKeys.Count == 0);
        }

        private void KeepOnlyOneProduct(XmlHost host, string productName)
        {
            for (int i = host.HostKeys.Count - 1; i >= 0; i--)
            {
                XmlHostKey hostKey = host.HostKeys[i];

                KeepOnlyOneProduct(hostKey, productName);
            }
        }

        private void KeepOnlyOneProduct(XmlHostKey hostKey, string productName)
        {
            for (int i = hostKey.Product.Count - 1; i >= 0; i--)
            {
                XmlProduct product = hostKey.Product[i];

                if (string.Compare(productName, product.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    continue;
                }

                hostKey.Product.RemoveAt(i);
            }
        }

        /// <summary>
        /// Usable perpetual and expiration features count as started at once; trial and temporary
        /// ones count only once TimeStart is numeric. License types are compared in lower case.
        /// </summary>
        private bool FeatureIsStartedPredicate(XmlFeature feature)
        {
            if (!feature.Usable)
            {
                return false;
            }

            string lcLicenseType = feature.LicenseType.ToLower();
            if (lcLicenseType == "perpetual" || lcLicenseType == "expiration")
            {
                return true;
            }

            return (lcLicenseType == "trial" || lcLicenseType == "temporary") && IsNumericValue(feature.TimeStart);
        }

        /// <summary>
        /// This is the locked counterpart of FeatureIsUnlockedNotStartedPredicate. Both exclude
        /// perpetual and expiration features.
        /// </summary>
        private bool FeatureIsLockedNotStartedPredicate(XmlFeature feature)
        {
            if (!feature.Usable || !feature.Locked)
            {
                return false;
            }

            string lcLicenseType = feature.LicenseType.ToLower();
            return (lcLicenseType == "trial" || lcLicenseType == "temporary") && !IsNumericValue(feature.TimeStart);
        }

        private bool FeatureIsUnlockedNotStartedPredicate(XmlFeature feature)
        {
            if (!feature.Usable || feature.Locked)
            {
                return false;
            }

            string lcLicenseType = feature.LicenseType.ToLower();
            return (lcLicenseType == "trial" || lcLicenseType == "temporary") && !IsNumericValue(feature.TimeStart);
        }

        private bool FeatureIsUsablePredicate(XmlFeature feature)
        {
            return feature.Usable;
        }

        private bool ProductContainsFeature(LicenseFeature feature, XmlProduct product)
        {
            return product.Features.Any(y => FeatureContainsId(feature, y.Id));
        }

        private bool ProductContainsAllFeatures(XmlProduct product, IEnumerable<LicenseFeature> requestedFeatures)
        {
            return requestedFeatures.All(x => ProductContainsFeature(x, product));
        }

        /// <summary>
        /// Features with a MinId of zero or less match by exact Id; otherwise the id must lie
        /// within MinId..MaxId inclusive. Example: MinId 10 and MaxId 20 match 10 and 20 but not
        /// 21.
        /// </summary>
        private bool FeatureContainsId(LicenseFeature feature, int featureId)
        {
            if (feature.MinId <= 0)
            {
                return feature.Id == featureId;
            }

            return feature.MinId <= featureId && !(feature.MaxId < featureId);
        }
    }
}
