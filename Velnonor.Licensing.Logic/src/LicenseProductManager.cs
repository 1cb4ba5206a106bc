/*
 * Keeps a list of license products, logs them in and out through an ILicenseManager, and builds
 * display models for the licenses found on hosts. Products enter _products through
 * UpdateProductList, or when LoginProduct runs. Successful logins are cached in _loggedInProducts:
 * LoginFirstProduct reuses a cached login after revalidating it, and the logout methods remove
 * entries. GetProductList asks the license manager for features and parses them with
 * XmlUtil.GetHaspInfo. It walks hosts, host keys and products, and matches each found product to
 * the first license product whose features it covers. Helpers then pick one representative feature
 * and derive scope, name, type, expiry and tooltip from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.ObjectModel;

using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.I18n.Properties;
using Velnonor.Licensing.I18n;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Sentinel;
using Velnonor.Licensing.Sentinel.Model;
using Velnonor.Licensing.Sentinel.Helpers;
using Newtonsoft.Json.Linq;
using Velnonor.Licensing.Logic.ExtensionMethods;

namespace Velnonor.Licensing.Logic
{
	public class LicenseProductManager : ILicenseProductManager
	{
		private readonly ILicenseManager _licenseManager;
		/// <summary>
		/// Known products, unique by exact Id. Entries are added here but never removed.
		/// </summary>
		private List<LicenseProduct> _products;
		/// <summary>
		/// Results of successful logins. An entry is removed when its logout succeeds or when
		/// revalidation in LoginFirstProduct fails.
		/// </summary>
		private List<LoginLicenseResult> _loggedInProducts;
		private ApplicationArguments _applicationArguments;
		
		/// <summary>
		/// Maps the raw XML license type to display text. An unlocked "expiration" feature is
		/// turned into "trial" by GetFormattedLicenseType before lookup, so only locked ones show
		/// as "Temporary".
		/// </summary>
		private readonly Dictionary<string, string> _licenseTypeMap = new Dictionary<string, string>
		{
			{"trial", Resources.LicenseManager_LicenseType_Trial},
			{"perpetual", "Perpetual"},
			{"temporary", "Temporary"},
			{"expiration", "Temporary"}
		};

		public LicenseProductManager(ILicenseManager licenseManager, ApplicationArguments applicationArguments)
		{
			_licenseManager = licenseManager;
			_applicationArguments = applicationArguments;
			_products = new List<LicenseProduct>();
			_loggedInProducts = new List<LoginLicenseResult>();
		}

		public LicenseFeature TrialFeature => _applicationArguments.TrialRange;

		public int TrialLength => _applicationArguments.TrialLength;

		public void UpdateProductList(IEnumerable<LicenseProduct> products)
		{
			// Validation runs before any product is added, so an invalid list adds nothing.
			CheckProductIdsAreUniqueAndNotEmpty(products);
			using (var enumerator = products.GetEnumerator())
				while (enumerator.MoveNext())
				{
					var product = enumerator.Current;
					// A product whose Id is already known is skipped, so the first instance
					// registered is kept.
					if (!_products.Any(x => x.Id == product.Id))
					{
						_products.Add(product);
					}
				}
		}

		public IEnumerable<LicenseProduct> GetProducts()
		{
			return _products;
		}

		public IEnumerable<LicenseProduct> GetLockedProducts()
		{
			return _products.Where(x => x.IsLocked);
		}

		public IEnumerable<LoginLicenseResult> GetLoggedInProducts()
		{
			return _loggedInProducts;
		}

		/// <summary>
		/// Returns the cached login for any of the given products if its features still validate.
		/// Otherwise it tries the products in the user's preferred order and returns the first
		/// success, or null if none succeeds.
		/// </summary>
		public LoginLicenseResult LoginFirstProduct(IEnumerable<LicenseProduct> products)
		{
			CheckProductIdsAreUniqueAndNotEmpty(products);
			var loginLicenseResult =
				_loggedInProducts.FirstOrDefault(x => products.Any(y => y.Id == x.LoggedInProductId));
			if (loginLicenseResult != null)
			{
				var validateResult = _licenseManager.ValidateFeatures(
					loginLicenseResult.LoggedInFeatures.Keys.Select(x => new LicenseFeature(x)));
				if (validateResult.Success)
				{
					return loginLicenseResult;
				}
				// The stale entry is dropped so that a fresh login below records a new one instead
				// of coexisting with it.
				_loggedInProducts.Remove(loginLicenseResult);
			}
			products = OrderProductsByUserOptions(products);
			foreach (var licenseProduct in products)
			{
				var product = LoginProduct(licenseProduct);
				if (product.Success)
				{
					return product;
				}
				else
				{
					LicenseStatusPriority.GetLicenseStatusPriority(product.LicenseStatus);
				}
			}
			return null;
		}

		/// <summary>
		/// Does not consult the cache; every product is attempted. Each success is also recorded in
		/// _loggedInProducts by LoginProduct.
		/// </summary>
		public IEnumerable<LoginLicenseResult> LoginAllProducts(IEnumerable<LicenseProduct> products)
		{
			var list = new List<LoginLicenseResult>();
			CheckProductIdsAreUniqueAndNotEmpty(products);
			foreach (var licenseProduct in products)
			{
				var product = LoginProduct(licenseProduct);
				if (product.Success)
				{
					list.Add(product);
				}
				else
				{
					LicenseStatusPriority.GetLicenseStatusPriority(product.LicenseStatus);
				}
			}
			return list;
		}

		public bool LogoutProduct(LicenseProduct product)
		{
			// Without a cached login for this Id the manager is not called and false is returned.
			// The cache entry is removed only when the manager reports success.
			var loginLicenseResult = _loggedInProducts.FirstOrDefault(x => x.LoggedInProductId == product.Id);
			if (loginLicenseResult == null)
			{
				return false;
			}
			var result = _licenseManager.Logout(product);
			if (result)
			{
				_loggedInProducts.Remove(loginLicenseResult);
			}
			return result;
		}

		public bool LogoutAllProducts(IEnumerable<LicenseProduct> products)
		{
			var result = true;
			foreach (var product in products)
			{
				// Because of short-circuiting, once one logout fails the remaining products are
				// not attempted and the result stays false.
				result = result && LogoutProduct(product);
			}
			return result;
		}

		public bool LogoutAllLoggedInProducts()
		{
			var result = true;
			if (_loggedInProducts != null && _loggedInProducts.Any())
			{
				// Only products present in _products are logged out. A cached login whose product
				// Id is not in _products is left alone.
				var productsToLogOut = _products.Where(product => _loggedInProducts.Any(
									 loggedProduct => loggedProduct.LoggedInProductId == product.Id));
				result = LogoutAllProducts(productsToLogOut);
			}
			return result;
		}

		public IEnumerable<LicenseFeature> GetFeatures(bool excludeTrial = false)
		{
			// Flattens the features of all known products, optionally drops the trial feature Id,
			// then keeps the first feature seen for each Id.
			IEnumerable<LicenseFeature> licenseFeatures = _products.SelectMany(x => x.Features);
			if (excludeTrial)
			{
				licenseFeatures = licenseFeatures.Where(x => x.Id != TrialFeature.Id);
			}
			return licenseFeatures.GroupBy(x => x.Id).Select(x => x.First());
		}

		/// <summary>
		/// Compares the product count with the count of distinct non-empty lower-cased Ids. For Ids
		/// "A" and "a" that is 2 against 1, so it throws, and an empty Id also throws. Uniqueness
		/// is checked case-insensitively, while other lookups in this class compare Ids exactly.
		/// </summary>
		private static void CheckProductIdsAreUniqueAndNotEmpty(IEnumerable<LicenseProduct> products)
		{
			var expected = products.Count();
			var actual = products.Where(x => !string.IsNullOrEmpty(x.Id)).Select(x => x.Id.ToLower()).Distinct().Count();
			if (expected != actual)
			{
				throw new ArgumentException("Product ids can not be empty and must be unique.");
			}
		}

		private LoginLicenseResult LoginProduct(LicenseProduct product)
		{
			// The product is registered even when the login then fails.
			AddProduct(product);
			var loginResult = _licenseManager.Login((IEnumerable<LicenseProduct>)new[]
			{
				product
			});
			if (loginResult.Success)
			{
				// On success, HostInfo.Id fills both the host and host key fields, with zeros in
				// the numeric slots. Only successful results are cached.
				var loginLicenseResult = new LoginLicenseResult(loginResult.Success, loginResult.HostInfo.Id, 0, loginResult.HostInfo.Id, 0, loginResult.LoggedInProduct.Id, loginResult.ProductEmsId, GetFeatureResult(loginResult), loginResult.LicenseType, loginResult.ExpirationDate, loginResult.LicenseStatus);
				_loggedInProducts.Add(loginLicenseResult);
				return loginLicenseResult;
			}
			// A failed result carries empty host Ids, no feature map, LicenseType.Unknown and the
			// fixed date 1900-01-01.
			return new LoginLicenseResult(loginResult.Success, string.Empty, 0, string.Empty, 0, product.Id, loginResult.ProductEmsId, null, LicenseType.Unknown, new DateTime(1900, 1, 1), loginResult.LicenseStatus);
		}

		/// <summary>
		/// Builds a read-only map from each logged-in product feature Id to whether the manager
		/// reports that feature as logged in.
		/// </summary>
		private IReadOnlyDictionary<int, bool> GetFeatureResult(LoginResult loginResult)
		{
			var dictionary = new Dictionary<int, bool>();
			foreach (var current in loginResult.LoggedInProduct.Features)
			{
				dictionary.Add(current.Id, _licenseManager.IsFeatureLoggedIn(current));
			}
			return new ReadOnlyDictionary<int, bool>(dictionary);
		}

		private void AddProduct(LicenseProduct product)
		{
			if (!_products.Any((x => x.Id == product.Id)))
			{
				_products.Add(product);
			}
		}

		/// <summary>
		/// Reads ProductOrder.txt from ApplicationData\Name\Version\LicSettings. Trimmed lines that
		/// match a product Id come first in file order, then all product Ids are appended, and
		/// Distinct keeps each Id's first position. Example: products A, B, C with file lines "C",
		/// "X", "A" give C, A, B. With no file, the input order is kept.
		/// </summary>
		private IEnumerable<LicenseProduct> OrderProductsByUserOptions(IEnumerable<LicenseProduct> products)
		{
			var licenseProductList = products.ToList();
			var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			var text = $"{_applicationArguments.ApplicationName}\\{_applicationArguments.ApplicationVersion}\\LicSettings\\ProductOrder.txt";
			var text2 = Path.Combine(folder, text);
			if (File.Exists(text2))
			{
				var source = File.ReadAllLines(text2);
				var validIds = (from x in source.Select(x => x.Trim())
								where !string.IsNullOrEmpty(x) && products.Any(p => p.Id == x)
								select x).ToList();
				validIds.AddRange(products.Select(x => x.Id));
				validIds = validIds.Distinct().ToList();
				// OrderBy is stable, and every product Id is in validIds, so no product gets index
				// -1.
				licenseProductList = licenseProductList.OrderBy(x => validIds.IndexOf(x.Id)).ToList();
			}
			return licenseProductList;
		}

		public IEnumerable<ProductModel> GetProductList()
		{
			// When no products are known yet, the candidates come from the trial information for
			// TrialFeature.
			var productsToLookFor = _products.Any() ? _products : _licenseManager.GetProductsFromTrialInfo(TrialFeature);

			var haspInfo = XmlUtil.GetHaspInfo(_licenseManager.FindFeatures(productsToLookFor));

			var displayableProductList = new List<ProductModel>();

			foreach (var host in haspInfo.Hosts)
			{
				foreach (var hostKey in host.HostKeys)
				{
					foreach (var product in hostKey.Product)
					{
						// The break after Add means only the first matching license product
						// produces a model for each XML product.
						foreach (var licenseProduct in productsToLookFor)
						{
							if (!ProductContainsLicenceProduct(product, licenseProduct))
							{
								continue;
							}
							var list = licenseProduct.Features.Select(x => x.Id).Distinct().ToList();
							var featureForType = GetFeatureForType(product, list);
							// Skips products that have no feature of a usable type among this
							// license product's feature Ids.
							if (featureForType == null)
							{
								continue;
							}
							var scope = GetScope(host, hostKey);
							var expirationDate = GetExpirationDate(featureForType);
							var productNameDisplay = GetProductName(licenseProduct, product) + " " + GetLicenseType(hostKey, product);
							var productModel = new ProductModel
							{
								Id = product.Id,
								Scope = scope,
								HostName = GetHostName(host),
								HostKey = hostKey.Id,
								ProductName = productNameDisplay,
								LoggedIn = GetLogInState(hostKey, licenseProduct, _loggedInProducts, _licenseManager.GetLoggedInProducts(), product.Id),
								LicenseType = product.Features.IsTrialFeaturesList() ? LicenseType.Trial.ToString() : GetFormattedLicenseType(featureForType),
								ExpirationDate = expirationDate,
								DaysLeftText = ModelHelper.GetDaysTextLeft(featureForType),
								DaysLeft = ModelHelper.GetDaysLeft(expirationDate),
								ToolTip = BuildToolTip(productNameDisplay, product, licenseProduct, featureForType, scope, host)
							};
							displayableProductList.Add(productModel);
							break;
						}
					}
				}
			}
			// Distinct relies on ProductModel's own equality. Results are then sorted by display
			// name, then by license type.
			return displayableProductList.Distinct().OrderBy(x => x.ProductName).ThenBy(x => x.LicenseType).ToList();
		}

		/// <summary>
		/// Returns true only when every license feature matches at least one XML feature, so an
		/// empty feature list counts as a match.
		/// </summary>
		private bool ProductContainsLicenceProduct(XmlProduct product, LicenseProduct licenseProduct)
		{
			foreach (var licenseFeature in licenseProduct.Features)
			{
				if (product.Features.All(x => !LicenseFeatureContainsHaspFeature(licenseFeature, x)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// int.Parse throws on a non-numeric XML Id. When MinId and MaxId are both zero, the Ids
		/// must match exactly. Otherwise the match is an inclusive range, and a hit also records
		/// the matched Id on the license feature through SetCurrentId.
		/// </summary>
		private bool LicenseFeatureContainsHaspFeature(LicenseFeature licenseFeature, XmlFeature xmlFeature)
		{
			var intId = int.Parse(xmlFeature.Id);
			if (licenseFeature.MinId == 0 && licenseFeature.MaxId == 0)
			{
				return intId == licenseFeature.Id;
			}
			if (licenseFeature.MinId <= intId && licenseFeature.MaxId >= intId)
			{
				licenseFeature.SetCurrentId(intId);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only features whose Id is in validFeatures are considered, and within a category the
		/// last match wins. Priority: a trial or expiration feature on a trial features list first,
		/// then temporary, expiration or trial on any other list, then perpetual. Returns null if
		/// nothing qualifies. Example: perpetual and temporary features on a non-trial list return
		/// the temporary one.
		/// </summary>
		private XmlFeature GetFeatureForType(XmlProduct product, ICollection<int> validFeatures)
		{
			var temporaryLicense = false;
			var expirationLicenseOrTrial = false;
			var trialLicense = false;
			XmlFeature trialLicenseFeature = null;
			XmlFeature expirationLicenseOrTrialFeature = null;
			XmlFeature perpetualLicenseFeature = null;
			foreach (var xmlProduct in product.Features)
			{
				if (!validFeatures.Contains(int.Parse(xmlProduct.Id)))
				{
					continue;
				}
				if (product.Features.IsTrialFeaturesList() && (xmlProduct.LicenseType.ToLower() == "trial" || xmlProduct.LicenseType.ToLower() == "expiration"))
				{
					trialLicense = true;
					trialLicenseFeature = xmlProduct;
				}
				if ((xmlProduct.LicenseType.ToLower() == "temporary" || xmlProduct.LicenseType.ToLower() == "expiration" || xmlProduct.LicenseType.ToLower() == "trial") && !product.Features.IsTrialFeaturesList())
				{
					temporaryLicense = true;
					expirationLicenseOrTrialFeature = xmlProduct;
				}
				if (xmlProduct.LicenseType.ToLower() == "perpetual")
				{
					perpetualLicenseFeature = xmlProduct;
				}
			}
			if (trialLicense)
			{
				return trialLicenseFeature;
			}
			if (!temporaryLicense)
			{
				return perpetualLicenseFeature;
			}
			return expirationLicenseOrTrialFeature;
		}

		/// <summary>
		/// The loopback address gives "local" for hasp-sl keys and "hardlock" for any other key
		/// type. Every other address gives "remote".
		/// </summary>
		private string GetScope(XmlHost host, XmlHostKey hostKey)
		{
			if (host.IpAddress == "127.0.0.1")
			{
				if (!(hostKey.Type.ToLower() == "hasp-sl"))
				{
					return "hardlock";
				}
				return "local";
			}
			return "remote";
		}

		private string GetHostName(XmlHost host)
		{
			if (host.IpAddress == "127.0.0.1")
			{
				return "local (" + host.HostName + ")";
			}
			return host.HostName;
		}

		/// <summary>
		/// Replaces "$version$" with the version found in the XML product name and collapses double
		/// spaces once. If any feature is disabled it appends a bracketed Disabled tag, which also
		/// carries the virtual machine text when not all features are VM-enabled.
		/// </summary>
		private string GetProductName(LicenseProduct licenseProduct, XmlProduct product)
		{
			var disabled = product.Features.Any(x => x.Disabled);
			var virtualMachine = product.Features.All(x => x.VmEnabled);
			var disabledInformation = string.Empty;
			if (disabled)
			{
				if (!virtualMachine)
				{
					disabledInformation = Resources.LicenseManagerViewModel_InVirtualMachine;
				}
				disabledInformation = $"{Resources.LicenseManagerViewModel_Disabled} {disabledInformation}".Trim();
				disabledInformation = $"[{disabledInformation}]";
			}
			return $"{licenseProduct.Name.Replace("$version$", ProductVersionParser.FindVersion(product.Name)).Replace("  ", " ")} {disabledInformation}".Trim();
		}

		/// <summary>
		/// Joins lock type, network flag and time type. For example, "SL", "Net" and "Time" become
		/// "(SL Net Time)", and all-empty parts give an empty string rather than "()".
		/// </summary>
		private string GetLicenseType(XmlHostKey hostKey, XmlProduct product)
		{
			if (hostKey == null || product == null)
			{
				return string.Empty;
			}
			var lockType = GetLockType(hostKey);
			var networkFlag = GetNetworkFlag(product);
			var licenseType2 = GetLicenseType2(product);
			var licenseType = ($"{lockType} {networkFlag}".Trim() + " " + licenseType2).Trim();
			if (licenseType.Length <= 0)
			{
				return string.Empty;
			}
			return "(" + licenseType + ")";
		}

		private string GetLockType(XmlHostKey hostKey)
		{
			// "sl" is tested first, so a type containing both substrings yields "SL".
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
			// Only the first feature's Export value decides the network flag.
			var xmlFeature = product.Features[0];
			if (string.IsNullOrEmpty(xmlFeature.Export))
			{
				return string.Empty;
			}
			if (!xmlFeature.Export.ToLower().Contains("network"))
			{
				return string.Empty;
			}
			return "Net";
		}

		private string GetLicenseType2(XmlProduct product)
		{
			if (product == null)
			{
				return string.Empty;
			}
			if(product.Features == null || product.Features.Count == 0)
			{
				return string.Empty;
			}
			// Only the first feature is inspected. "trial" gives "Trial" and "expiration" gives
			// "Time", ignoring case; anything else gives nothing.
			var lType = product.Features[0].LicenseType;
			if (string.Compare(lType, "trial", StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				return "Trial";
			}
			if (string.Compare(lType, "expiration", StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				return "Time";
			}
			return string.Empty;
		}

		private static bool GetLogInState(XmlHostKey hostKey, LicenseProduct licenseProduct, List<LoginLicenseResult> loggedInProducts, IEnumerable<Tuple<LicenseProduct, HostInfo>> managerLoggedInProducts, string productEmsId)
		{
			// While this manager has cached logins, a match needs the same product Id, logged-in
			// features within the product's features, the same host key Id, and an EMS Id equal to
			// the XML product Id. Otherwise it falls back to the manager's list, matched by host
			// key Id alone.
			if (loggedInProducts.Any())
			{
				return loggedInProducts.Any(x => x.LoggedInProductId == licenseProduct.Id && LoggedInFeaturesAreContainedInProduct(x.LoggedInFeatures, licenseProduct.Features) && x.HostKeyId == hostKey.Id && x.LoggedInProductEmsId == productEmsId);
			}
			return managerLoggedInProducts.Any(x => x.Item2.Id == hostKey.Id);
		}

		private static bool LoggedInFeaturesAreContainedInProduct(IReadOnlyDictionary<int, bool> argLoggedInFeatures, List<LicenseFeature> licenseProductFeatures)
		{
			// Every logged-in feature Id must be one of the product's feature Ids. An empty map is
			// always contained.
			return argLoggedInFeatures.All(x => licenseProductFeatures.Select(f => f.Id).Contains(x.Key));
		}

		private string GetFormattedLicenseType(XmlFeature licenseFeature)
		{
			var key = licenseFeature.LicenseType;
			// The comparison is case-sensitive here, unlike the lower-cased checks elsewhere. A
			// key missing from the map is returned unchanged.
			if (key == "expiration" && !licenseFeature.Locked)
			{
				key = "trial";
			}
			return !_licenseTypeMap.TryGetValue(key, out string formattedLicenseType) ? key : formattedLicenseType;
		}

		/// <summary>
		/// Times are Unix seconds in UTC. For trial or temporary, "uninitialized" gives 2100-01-01,
		/// and a start time gives start plus TotalTime: start 1000000000 with total 86400 gives
		/// 2001-09-10 01:46:40 UTC. Failing that, ExpirationTime is used. Expiration type without a
		/// time gives 1900-01-01, and every other case gives 2100-01-01.
		/// </summary>
		private DateTime GetExpirationDate(XmlFeature featureForType)
		{
			var startTime = string.IsNullOrEmpty(featureForType.TimeStart) ? string.Empty : featureForType.TimeStart.Trim().ToLower();
			if (featureForType.LicenseType.ToLower() == "trial" || featureForType.LicenseType.ToLower() == "temporary")
			{
				if (startTime == "uninitialized")
				{
					return new DateTime(2100, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				}
				if (!string.IsNullOrEmpty(startTime))
				{
					var dateStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
					var firstExpirationDateTime = dateStart.AddSeconds(long.Parse(startTime));
					long totalTime = 0;
					if (!string.IsNullOrEmpty(featureForType.TotalTime))
					{
						totalTime = long.Parse(featureForType.TotalTime);
					}
					return firstExpirationDateTime.AddSeconds(totalTime);
				}
				if (!string.IsNullOrEmpty(featureForType.ExpirationTime))
				{
					var date2 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
					return date2.AddSeconds(long.Parse(featureForType.ExpirationTime));
				}
			}
			else if (featureForType.LicenseType.ToLower() == "expiration")
			{
				if (string.IsNullOrEmpty(featureForType.ExpirationTime))
				{
					return new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				}
				var date3 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				return date3.AddSeconds(long.Parse(featureForType.ExpirationTime.Trim().ToLower()));
			}
			return new DateTime(2100, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		}

		/// <summary>
		/// Builds the tooltip sections in order: product, features, optional expiration, then
		/// scope.
		/// </summary>
		private string BuildToolTip(string productName, XmlProduct product, LicenseProduct licenseProduct, XmlFeature featureForType, string scope, XmlHost host)
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(Resources.Manager_TooltipProduct);
			stringBuilder.AppendLine(productName);
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Resources.Manager_ToolTipFeatures);
			var features = GetValidXmlFeatures(product, licenseProduct).ToList();
			var divider = ", ";
			// Each row has a budget of 10. A named feature costs 5 and a bare Id costs 1, so a row
			// holds two named features or ten Ids before breaking.
			var currentColumnCounter = 10;
			var totalFeatures = features.Count;
			string expirationDateText;
			foreach (var licenseFeature in features)
			{
				// The divider is cleared before the last feature, so the list ends without a
				// trailing comma.
				totalFeatures--;
				if (totalFeatures == 0)
				{
					divider = string.Empty;
				}
				if (!string.IsNullOrEmpty(licenseFeature.Name))
				{
					stringBuilder.Append($"({licenseFeature.Id}) {licenseFeature.Name}");
					currentColumnCounter -= 5;
				}
				else
				{
					stringBuilder.Append(licenseFeature.Id);
					currentColumnCounter--;
				}
				stringBuilder.Append(divider);
				if (currentColumnCounter > 0)
				{
					continue;
				}
				currentColumnCounter = 10;
				stringBuilder.AppendLine();
			}
			// A partial last row gets a closing line break unless the counter is 9 (one bare Id)
			// or 10 (empty, or just broken).
			if (currentColumnCounter < 9)
			{
				stringBuilder.AppendLine();
			}
			expirationDateText = GetExpirationDateText(featureForType);
			if (!string.IsNullOrEmpty(expirationDateText))
			{
				stringBuilder.AppendLine();
				stringBuilder.AppendLine(Resources.Manager_ToolTipExpiration);
				stringBuilder.AppendLine(expirationDateText);
			}
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(Resources.Manager_Scope);
			// Local and remote scopes show the host name; hardlock shows the scope alone.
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
		/// Sorting is on the Id string, so "10" comes before "9". A feature is kept when its
		/// numeric Id lies in any license feature's range or equals its Id, since &amp;&amp; binds
		/// tighter than ||.
		/// </summary>
		private IEnumerable<XmlFeature> GetValidXmlFeatures(XmlProduct product, LicenseProduct licenseProduct)
		{
			var list = new List<XmlFeature>();
			foreach (var xmlProduct in product.Features.OrderBy(x => x.Id))
			{
				var featureIdValue = int.Parse(xmlProduct.Id);
				if (licenseProduct.Features.Any(x => x.MaxId >= featureIdValue && x.MinId <= featureIdValue || x.Id == featureIdValue))
				{
					list.Add(xmlProduct);
				}
			}
			return list;
		}

		/// <summary>
		/// Uses the current culture's "g" format on dates of unspecified kind. When ExpirationTime
		/// is present it is assigned last, so it replaces the start-based text. Types other than
		/// trial and temporary give an empty string, which drops the expiration section.
		/// </summary>
		private string GetExpirationDateText(XmlFeature featureForType)
		{
			var result = string.Empty;
			if (featureForType.LicenseType.ToLower() == "trial" || featureForType.LicenseType.ToLower() == "temporary")
			{
				var startTime = string.IsNullOrEmpty(featureForType.TimeStart) ? string.Empty : featureForType.TimeStart.Trim().ToLower();
				if (!string.IsNullOrEmpty(startTime) && startTime != "uninitialized")
				{
					var dateStart = new DateTime(1970, 1, 1);
					var firstExpirationDateTime = dateStart.AddSeconds(long.Parse(startTime));
					long totalTime = 0;
					if (!string.IsNullOrEmpty(featureForType.TotalTime))
					{
						totalTime = long.Parse(featureForType.TotalTime);
					}
					var date2 = firstExpirationDateTime.AddSeconds(totalTime);
					result = $"{date2:g}";
				}
				if (!string.IsNullOrEmpty(featureForType.ExpirationTime))
				{
					var date3 = new DateTime(1970, 1, 1);
					var date4 = date3.AddSeconds(long.Parse(featureForType.ExpirationTime));
					result = $"{date4:g}";
				}
			}
			return result;
		}
	}
}
