/*
 * Turns Sentinel HASP feature-info XML into the sorted list of ProductItem rows for the license
 * manager. GetProductList walks hosts, their host keys and each key's products, and matches every
 * XML product against the configured LicenseProduct list. For a match it picks one representative
 * feature by license type and derives name, license label, login state, expiry, days left and
 * tooltip from it. The license-type display map built in the constructor is kept between calls,
 * and matching a ranged feature calls SetCurrentId on the passed LicenseFeature.
 */
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Model;
using Velnonor.Licensing.Ux.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Velnonor.Licensing.Models;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class ProductListProvider : IProductListProvider
    {
        private readonly int _trialFeatureId;
        private readonly IProductVersionParser _productVersionParser;
        /// <summary>
        /// Maps lowercase raw license types from the XML to display text; built once by the
        /// constructor and looked up case-sensitively.
        /// </summary>
        private Dictionary<string, string> _licenseTypeMap;

        public ProductListProvider(int trialFeatureId, IProductVersionParser productVersionParser)
        {
            _trialFeatureId = trialFeatureId;
            _productVersionParser = productVersionParser;

            InitializeLicenseTypeMap();
        }

        public List<ProductItem> GetProductList(List<LicenseProduct> products, bool productsAreFromTrial, List<LoginLicenseResult> loggedInProducts,
            string featureInfo, IEnumerable<Tuple<LicenseProduct, HostInfo>> managerLoggedInProducts)
        {
            // Parses the feature info into a tree of hosts, host keys, products and features that
            // the nested loops walk.
            var hasp = XmlUtil.GetHaspInfo(featureInfo);

            var productItems = new List<ProductItem>();

            foreach (var host in hasp.Hosts)
            {
                foreach (var hostKey in host.HostKeys)
                {
                    foreach (var product in hostKey.Product)
                    {
                        // Configured products are tried in list order; the break after adding a
                        // row means each XML product yields at most one row, from the first
                        // license product that matches and has a usable feature.
                        foreach (var licenseProduct in products)
                        {
                            // Check if the product contains the license product.
                            if (!ProductContainsLicenceProduct(product, licenseProduct))
                            {
                                continue;
                            }

                            // Only the Id of each configured feature is used to choose the
                            // representative feature; MinId and MaxId ranges are not considered
                            // here.
                            var allPossibleFeatures = licenseProduct.Features.Select(x => x.Id).Distinct().ToList();
                            var featureForType = GetFeatureForType(product, allPossibleFeatures);
                            // A matching product whose features are of no recognized type gets no
                            // row, and the next license product is tried.
                            if (featureForType == null)
                            {
                                continue;
                            }

                            var scope = GetScope(host, hostKey);

                            var productItem = new ProductItem
                            {
                                EmsId = product.Id,
                                Scope = scope,
                                LoggedIn = false,
                                HostName = GetHostName(host),
                                HostKey = hostKey.Id,
                                ProductName = GetProductName(licenseProduct, product) + " " + GetLicenseType(hostKey, product)
                            };

                            // Set after construction because it needs the EMS id; GetLogInState
                            // chooses between the client and manager login lists.
                            productItem.LoggedIn = GetLogInState(hostKey, licenseProduct, loggedInProducts, managerLoggedInProducts, productItem.EmsId);

                            // A product whose feature list counts as a trial list is labelled
                            // Trial regardless of the chosen feature's own type.
                            productItem.LicenseType = Sentinel.Infrastructure.FeaturesExtensionMethods.IsTrialFeaturesList(product.Features)
                                ? LicenseType.Trial.ToString()
                                : GetFormattedLicenseType(featureForType);

                            productItem.ExpirationDate = GetExpirationDate(featureForType);
                            productItem.DaysLeftText = GetDaysLeft(featureForType);
                            // DaysLeftText comes from the feature and can be "-" or empty, while
                            // DaysLeft is computed from ExpirationDate, so an uninitialized trial
                            // shows "-" but counts days up to 2100-01-01.
                            productItem.DaysLeft = GetDaysLeft(productItem.ExpirationDate);
                            // Must follow the ExpirationDate assignment, since it reads that
                            // value.
                            productItem.SetExpirationState();
                            productItem.ToolTip = BuildToolTip(productItem, product, licenseProduct, featureForType, scope, host);

                            // ProductItem does not override Equals, so this check and the Distinct
                            // below compare references; a freshly created item is never already in
                            // the list.
                            if (!productItems.Contains(productItem))
                            {
                                productItems.Add(productItem);
                                break;
                            }
                        }
                    }
                }
            }

            // Sorting uses the culture-sensitive default string comparer on the full name, which
            // includes the parenthesized lock, network and kind label.
            return productItems.Distinct()
                .OrderBy(x => x.ProductName)
                .ThenBy(x => x.LicenseType)
                .ToList();
        }

        /// <summary>
        /// Builds the parenthesized label from lock type, network flag and kind label, collapsing
        /// empty parts. Example: key type HASP-SL, first feature exported for network and license
        /// type expiration give "SL Net Time" and so "(SL Net Time)"; only the network flag gives
        /// "(Net)"; none gives an empty string.
        /// </summary>
        private string GetLicenseType(XmlHostKey hostKey, XmlProduct product)
        {
            if (hostKey == null || product == null)
            {
                return string.Empty;
            }

            string lockType = GetLockType(hostKey);
            string network = GetNetworkFlag(product);
            string type = GetLicenseKindLabel(product);
            string licenseType = (lockType + " " + network).Trim() + " " + type;
            licenseType = licenseType.Trim();
            return licenseType.Length > 0 ? $"({licenseType})" : string.Empty;
        }

        private string GetLicenseKindLabel(XmlProduct product)
        {
            if (product == null)
            {
                return string.Empty;
            }

            if (product.Features == null || product.Features.Count == 0)
            {
                return string.Empty;
            }

            // Only the first feature's license type decides the label; "temporary" and "perpetual"
            // give no label.
            string licenseType = product.Features[0].LicenseType;
            // Check for "trial" and "expiration".
            if (string.Compare(licenseType, "trial", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return "Trial";
            }
            if (string.Compare(licenseType, "expiration", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return "Time";
            }
            return string.Empty;
        }

        private string GetNetworkFlag(XmlProduct product)
        {
            if (product == null)
            {
                return string.Empty;
            }

            if (product.Features == null || product.Features.Count == 0)
            {
                return string.Empty;
            }

            var feature = product.Features[0];
            if (string.IsNullOrEmpty(feature.Export))
            {
                return string.Empty;
            }

            // Case-insensitive check of the first feature's Export text only.
            return feature.Export.ToLower().Contains("network") ? "Net" : string.Empty;
        }

        /// <summary>
        /// SL is tested first, so a type containing both letter pairs maps to SL; Type must be
        /// non-null since ToLower is called on it.
        /// </summary>
        private string GetLockType(XmlHostKey hostKey)
        {
            if (hostKey.Type.ToLower().Contains("sl"))
            {
                return "SL";
            }
            if (hostKey.Type.ToLower().Contains("hl"))
            {
                return "HL";
            }
            return string.Empty;
        }

        /// <summary>
        /// Every configured feature must match at least one XML feature; a license product with no
        /// features matches any product, and an XML product with no features matches none that have
        /// features.
        /// </summary>
        private bool ProductContainsLicenceProduct(XmlProduct product, LicenseProduct licenseProduct)
        {
            var features = licenseProduct.Features;

            foreach (var licenseFeature in features)
            {
                if (product.Features.All(x => !LicenseFeatureContainsHaspFeature(licenseFeature, x)))
                {
                    // License has feature but product does not. Product is not what we are looking for.
                    return false;
                }
            }
            // Product has all necessary licensed product features present
            return true;
        }

        /// <summary>
        /// With MinId and MaxId both 0 the feature matches only its exact Id. Otherwise the range
        /// is inclusive and a hit records the XML id on the license feature: MinId 100, MaxId 199
        /// and XML id 150 return true and call SetCurrentId(150). Since All stops at the first XML
        /// feature that matches, the recorded id is that of the first match in product order.
        /// </summary>
        private bool LicenseFeatureContainsHaspFeature(LicenseFeature licenseFeature, XmlFeature xmlFeature)
        {
            int xmlFeatureIdValue = xmlFeature.Id;
            if (licenseFeature.MinId == 0 && licenseFeature.MaxId == 0)
            {
                return xmlFeatureIdValue == licenseFeature.Id;
            }

            if (licenseFeature.MinId <= xmlFeatureIdValue && licenseFeature.MaxId >= xmlFeatureIdValue)
            {
                licenseFeature.SetCurrentId(xmlFeatureIdValue);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses the representative feature among those whose Id is configured. Priority: in a
        /// trial list, a trial or expiration feature; otherwise a temporary, expiration or trial
        /// feature; failing both, a perpetual one; else null. Within a category the last matching
        /// feature wins. Example: a non-trial list with perpetual id 10 and temporary id 11 returns
        /// id 11.
        /// </summary>
        private XmlFeature GetFeatureForType(XmlProduct product, ICollection<int> validFeatures)
        {
            bool isTrialLicenseType = false;
            bool isExpirationLicenseType = false;
            XmlFeature xmlFeatureForTrial = null;
            XmlFeature xmlFeatureForExpiration = null;
            XmlFeature xmlFeatureForPerpetualOrOther = null;

            foreach (var feature in product.Features)
            {
                if (!validFeatures.Contains(feature.Id))
                {
                    continue;
                }

                if (Sentinel.Infrastructure.FeaturesExtensionMethods.IsTrialFeaturesList(product.Features) &&
                    (feature.LicenseType.ToLower() == "trial" || feature.LicenseType.ToLower() == "expiration"))
                {
                    isTrialLicenseType = true;
                    xmlFeatureForTrial = feature;
                }

                if ((feature.LicenseType.ToLower() == "temporary" || feature.LicenseType.ToLower() == "expiration" || feature.LicenseType.ToLower() == "trial")
                    && !Sentinel.Infrastructure.FeaturesExtensionMethods.IsTrialFeaturesList(product.Features))
                {
                    isExpirationLicenseType = true;
                    xmlFeatureForExpiration = feature;
                }

                if (feature.LicenseType.ToLower() == "perpetual")
                {
                    xmlFeatureForPerpetualOrOther = feature;
                }
            }

            if (isTrialLicenseType)
            {
                return xmlFeatureForTrial;
            }

            // A trial list with a perpetual feature but no trial or expiration one falls through
            // to the perpetual feature, since the expiration branch excludes trial lists.
            return isExpirationLicenseType ? xmlFeatureForExpiration : xmlFeatureForPerpetualOrOther;
        }

        /// <summary>
        /// The loopback address marks a host on this machine: a local key of type exactly "hasp-sl"
        /// is "local", any other local key is "hardlock", and every other address is "remote".
        /// </summary>
        private string GetScope(XmlHost host, XmlHostKey hostKey)
        {
            if (host.IpAddress == "127.0.0.1")
            {
                return hostKey.Type.ToLower() == "hasp-sl" ? "local" : "hardlock";
            }
            return "remote";
        }

        /// <summary>
        /// Local hosts are shown as "local (name)"; remote hosts show the bare host name.
        /// </summary>
        private string GetHostName(XmlHost host)
        {
            if (host.IpAddress == "127.0.0.1")
            {
                return "local" + " (" + host.HostName + ")";
            }

            return host.HostName;
        }

        /// <summary>
        /// Gets the product name from the product and replaces version and any disabled text.
        /// </summary>
        /// <param name="licenseProduct"></param>
        /// <param name="product"></param>
        /// <returns></returns>
        private string GetProductName(LicenseProduct licenseProduct, XmlProduct product)
        {
            // A product counts as disabled if any feature is disabled; the VM note is added only
            // to disabled products whose features are not all VM-enabled, giving "[<disabled text>
            // <VM text>]", or just "[<disabled text>]".
            var isDisabled = product.Features.Any(x => x.Disabled);
            var isInVirtualMachine = product.Features.All(x => x.VmEnabled);
            var disabledText = string.Empty;

            if (isDisabled)
            {
                if (!isInVirtualMachine)
                {
                    disabledText = Resources.LicenseManagerViewModel_InVirtualMachine;
                }

                disabledText = Resources.LicenseManagerViewModel_Disabled + " " + disabledText;
                disabledText = disabledText.Trim();
                disabledText = "[" + disabledText + "]";
            }

            // Check for version
            var productName = licenseProduct.Name
                .Replace("$version$", _productVersionParser.FindVersion(product.Name))
                .Replace("  ", " ");

            // $version$ in the configured name is replaced by the first dotted number in the XML
            // product name, and one pass collapses double spaces. Example: "Scan $version$ Pro"
            // with XML name "Scan 2.3" gives "Scan 2.3 Pro"; with no digits it gives "Scan Pro".
            // The final Trim drops the joining space when no disabled text is appended.
            return (productName + " " + disabledText).Trim();
        }

        /// <summary>
        /// Client logins take precedence: when loggedInProducts has entries only they are
        /// consulted, matching product id, host key, EMS id and feature subset. Otherwise a manager
        /// login matches on host key id alone, so every product on that key shows as logged in.
        /// </summary>
        private static bool GetLogInState(XmlHostKey hostKey, LicenseProduct licenseProduct,
            List<LoginLicenseResult> loggedInProducts, IEnumerable<Tuple<LicenseProduct, HostInfo>> managerLoggedInProducts,
            int productEmsId)
        {
            if (loggedInProducts.Any())
            {
                return loggedInProducts.Any(
                    x => x.LoggedInProductId == licenseProduct.Id
                         && LoggedInFeaturesAreContainedInProduct(x.LoggedInFeatures, licenseProduct.Features)
                         && x.HostKeyId == hostKey.Id
                         && x.LoggedInProductEmsId == productEmsId);
            }

            return managerLoggedInProducts.Any(x => x.Item2.Id == hostKey.Id);
        }

        /// <summary>
        /// True when each key of the logged-in dictionary is the Id of a configured feature; the
        /// bool values are ignored and an empty dictionary gives true.
        /// </summary>
        private static bool LoggedInFeaturesAreContainedInProduct(IReadOnlyDictionary<int, bool> argLoggedInFeatures, List<LicenseFeature> licenseProductFeatures)
        {
            return argLoggedInFeatures.All(x => licenseProductFeatures.Select(f => f.Id).Contains(x.Key));
        }

        /// <summary>
        /// Compares case-sensitively against lowercase names: an unlocked "expiration" feature is
        /// shown as trial, a locked one as "Temporary", and any type missing from the map is
        /// returned as it stands.
        /// </summary>
        private string GetFormattedLicenseType(XmlFeature licenseFeature)
        {
            string licenseType = licenseFeature.LicenseType;
            if (licenseType == "expiration" && !licenseFeature.Locked)
            {
                licenseType = "trial";
            }
            string lt;
            return _licenseTypeMap.TryGetValue(licenseType, out lt) ? lt : licenseType;
        }

        #region Initializers
        /// <summary>
        /// Builds the multi-line tooltip: product header and name, a feature list, an optional
        /// expiry section and the scope.
        /// </summary>
        private string BuildToolTip(ProductItem productItem, XmlProduct product, LicenseProduct licenseProduct, XmlFeature featureForType,
            string scope, XmlHost host)
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine(Resources.Manager_TooltipProduct);
            stringBuilder.AppendLine((productItem.ProductName ?? ""));
            stringBuilder.AppendLine();
            stringBuilder.AppendLine(Resources.Manager_ToolTipFeatures);

            var features = GetValidXmlFeatures(product, licenseProduct).ToList();

            var separatorText = ", ";
            // Line budget for the feature list: a named feature costs 5 and a bare id costs 1, so
            // a line holds two named features or ten ids before wrapping.
            var numberOfFeaturesOnCurrentLine = 10;
            var numberOfFeatures = features.Count;

            foreach (var feature in features)
            {
                numberOfFeatures--;
                // The separator is dropped after the last feature.
                if (numberOfFeatures == 0)
                {
                    separatorText = string.Empty;
                }

                if (!string.IsNullOrEmpty(feature.Name))
                {
                    stringBuilder.Append($"({feature.Id}) {feature.Name}");
                    numberOfFeaturesOnCurrentLine -= 5;
                }
                else
                {
                    stringBuilder.Append(feature.Id);
                    numberOfFeaturesOnCurrentLine--;
                }

                stringBuilder.Append(separatorText);

                if (numberOfFeaturesOnCurrentLine <= 0)
                {
                    numberOfFeaturesOnCurrentLine = 10;
                    stringBuilder.AppendLine();
                }
            }

            // Ends the last feature line unless it was just wrapped (budget 10) or holds a single
            // bare id (budget 9).
            if (numberOfFeaturesOnCurrentLine < 9)
            {
                stringBuilder.AppendLine();
            }

            // Empty unless the feature is trial or temporary with a start or expiration time, and
            // the expiry section is then left out.
            var expirationDateText = GetExpirationDateText(featureForType);
            if (!string.IsNullOrEmpty(expirationDateText))
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(Resources.Manager_ToolTipExpiration);
                stringBuilder.AppendLine(expirationDateText);
            }

            stringBuilder.AppendLine();
            stringBuilder.AppendLine(Resources.Manager_Scope);

            // Local and remote scopes show the host name; "hardlock" is printed alone.
            if (scope == "local" || scope == "remote")
            {
                stringBuilder.AppendLine(scope + " (" + host.HostName + ")");
            }
            else
            {
                stringBuilder.AppendLine(scope);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the XML features, in ascending Id order, that match any configured feature by
        /// inclusive MinId..MaxId range or by exact Id; a 0..0 range admits only Id 0.
        /// </summary>
        private IEnumerable<XmlFeature> GetValidXmlFeatures(XmlProduct product, LicenseProduct licenseProduct)
        {
            var validFeatures = new List<XmlFeature>();
            foreach (var xmlFeature in product.Features.OrderBy(x => x.Id))
            {
                int featureIdValue = xmlFeature.Id;

                if (!licenseProduct.Features.Any(x => (!(x.MaxId < featureIdValue || x.MinId > featureIdValue)) || x.Id == featureIdValue))
                {
                    continue;
                }

                validFeatures.Add(xmlFeature);
            }
            return validFeatures;
        }

        /// <summary>
        /// Formats the expiry for trial and temporary features only, with the "g" pattern of the
        /// current culture. Start plus total seconds is used first, and ExpirationTime, when
        /// present, replaces it. Example: TimeStart 1000 and TotalTime 86400 give 1970-01-02
        /// 00:16:40. Dates are built from an Unspecified-kind epoch without time zone conversion.
        /// </summary>
        private string GetExpirationDateText(XmlFeature featureForType)
        {
            var expirationDate = string.Empty;
            if (featureForType.LicenseType.ToLower() == "trial" || featureForType.LicenseType.ToLower() == "temporary")
            {
                var licenseStart = string.IsNullOrEmpty(featureForType.TimeStart) ? string.Empty : featureForType.TimeStart.Trim().ToLower();

                // An "uninitialized" start yields no text here; any other non-numeric start makes
                // long.Parse throw.
                if (!string.IsNullOrEmpty(licenseStart) && licenseStart != "uninitialized")
                {
                    var epoch = new DateTime(1970, 01, 01);
                    var dateStart = epoch.AddSeconds(long.Parse(licenseStart));

                    long totalDuration = 0;
                    if (!string.IsNullOrEmpty(featureForType.TotalTime))
                    {
                        totalDuration = long.Parse(featureForType.TotalTime);
                    }

                    var finishDate = dateStart.AddSeconds(totalDuration);

                    expirationDate = $"{finishDate:g}";
                }

                if (!string.IsNullOrEmpty(featureForType.ExpirationTime))
                {
                    var epoch = new DateTime(1970, 01, 01);
                    var finishDate = epoch.AddSeconds(long.Parse(featureForType.ExpirationTime));

                    expirationDate = $"{finishDate:g}";
                }
            }
            return expirationDate;
        }

        private void InitializeLicenseTypeMap()
        {
            _licenseTypeMap = new Dictionary<string, string>
            {
                // trial licenses use the license type "expiration" inside the feature info instead of "temporary":
                { "trial", Resources.LicenseManager_LicenseType_Trial },
                { "perpetual", "Perpetual" },
                { "temporary", "Temporary" },
                { "expiration", "Temporary" },
            };
        }

        /// <summary>
        /// For trial and temporary: "uninitialized" gives 2100-01-01, a start time gives start plus
        /// TotalTime seconds, else ExpirationTime, else 2100-01-01. For "expiration":
        /// ExpirationTime seconds, or 1900-01-01 when missing so the row counts as expired. Any
        /// other type, such as perpetual, gives 2100-01-01.
        /// </summary>
        private DateTime GetExpirationDate(XmlFeature featureForType)
        {
            var licenseStart = string.IsNullOrEmpty(featureForType.TimeStart) ? string.Empty : featureForType.TimeStart.Trim().ToLower();

            if (featureForType.LicenseType.ToLower() == "trial" || featureForType.LicenseType.ToLower() == "temporary")
            {
                if (licenseStart == "uninitialized")
                {
                    return new DateTime(2100, 1, 1);
                }

                if (!string.IsNullOrEmpty(licenseStart))
                {
                    var epoch = new DateTime(1970, 01, 01);
                    var dateStart = epoch.AddSeconds(long.Parse(licenseStart));

                    long totalDuration = 0;
                    // A missing TotalTime leaves the duration at 0, so the expiry equals the
                    // start.
                    if (!string.IsNullOrEmpty(featureForType.TotalTime))
                    {
                        totalDuration = long.Parse(featureForType.TotalTime);
                    }

                    var finishDate = dateStart.AddSeconds(totalDuration);

                    return finishDate;
                }

                if (!string.IsNullOrEmpty(featureForType.ExpirationTime))
                {
                    var epoch = new DateTime(1970, 01, 01);
                    return epoch.AddSeconds(long.Parse(featureForType.ExpirationTime));
                }
            }
            else if (featureForType.LicenseType.ToLower() == "expiration")
            {
                if (string.IsNullOrEmpty(featureForType.ExpirationTime))
                {
                    return new DateTime(1900, 1, 1);
                }

                var epoch = new DateTime(1970, 01, 01);
                var finishDate = epoch.AddSeconds(long.Parse(featureForType.ExpirationTime.Trim().ToLower()));

                return finishDate;
            }

            return new DateTime(2100, 1, 1);
        }

        /// <summary>
        /// Rounds partial days up: 1.2 days remaining gives 2; a past or current finish gives 0.
        /// </summary>
        private int GetDaysLeft(DateTime finishDate)
        {
            DateTime currentDate = DateTime.Now;
            if (finishDate <= currentDate)
            {
                return 0;
            }

            return (int)Math.Ceiling((finishDate - currentDate).TotalDays);
        }

        /// <summary>
        /// Text form of the days left, following the same precedence as GetExpirationDate: "-" for
        /// an uninitialized start, "0" once past or for an expiration feature without
        /// ExpirationTime, and an empty string for other types or for a trial or temporary feature
        /// with neither time.
        /// </summary>
        private string GetDaysLeft(XmlFeature featureForType)
        {
            var licenseStart = string.IsNullOrEmpty(featureForType.TimeStart) ? string.Empty : featureForType.TimeStart.Trim().ToLower();

            if (featureForType.LicenseType.ToLower() == "trial" || featureForType.LicenseType.ToLower() == "temporary")
            {
                if (licenseStart == "uninitialized")
                {
                    return "-";
                }
                if (!string.IsNullOrEmpty(licenseStart))
                {
                    DateTime currentDate = DateTime.Now;

                    var epoch = new DateTime(1970, 01, 01);
                    DateTime dateStart = epoch.AddSeconds(long.Parse(licenseStart));

                    long totalDuration = 0;
                    if (!string.IsNullOrEmpty(featureForType.TotalTime))
                    {
                        totalDuration = long.Parse(featureForType.TotalTime);
                    }

                    var finishDate = dateStart.AddSeconds(totalDuration);

                    if (finishDate <= currentDate)
                    {
                        return "0";
                    }
                    return ((int)Math.Ceiling((finishDate - currentDate).TotalDays)).ToString();
                }
                if (!string.IsNullOrEmpty(featureForType.ExpirationTime))
                {
                    DateTime currentDate = DateTime.Now;
                    var epoch = new DateTime(1970, 01, 01);
                    var finishDate = epoch.AddSeconds(long.Parse(featureForType.ExpirationTime));

                    if (finishDate <= currentDate)
                    {
                        return "0";
                    }

                    var timeSpan = finishDate - currentDate;

                    if (timeSpan.TotalDays < 0)
                    {
                        return "0";
                    }

                    return ((int)Math.Ceiling(timeSpan.TotalDays)).ToString();
                }
            }
            else if (featureForType.LicenseType.ToLower() == "expiration")
            {
                if (string.IsNullOrEmpty(featureForType.ExpirationTime))
                {
                    return "0";
                }

                var epoch = new DateTime(1970, 01, 01);
                var finishDate = epoch.AddSeconds(long.Parse(featureForType.ExpirationTime.Trim().ToLower()));
                DateTime currentDate = DateTime.Now;

                var timeSpan = finishDate - currentDate;

                if (timeSpan.TotalDays < 0)
                {
                    return "0";
                }
                return ((int)Math.Ceiling(timeSpan.TotalDays)).ToString();
            }

            return string.Empty;
        }
        #endregion
    }
}
