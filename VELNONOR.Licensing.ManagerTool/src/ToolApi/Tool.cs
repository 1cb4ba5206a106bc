using System;
using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Helpers;
using Velnonor.Licensing.Ux;
using ApplicationArguments = Velnonor.Licensing.Ux.Model.ApplicationArguments;
using ServerArguments = Velnonor.Licensing.Ux.Model.ServerArguments;

namespace VELNONOR.Licensing.ManagerTool.ToolApi
{
    /// <summary>
    /// The tool's calls, made on the licensing library (LicensingFacade); Init must come first.
    /// </summary>
    public class Tool
    {
        private readonly List<Product> _products = new List<Product>();
        private ApplicationParameters _parameters;

        public event EventHandler<LogMessage> OnLogMessage;

        public event EventHandler<BackgroundEvent> OnBackgroundEvent;

        /// <summary>
        /// Starts the licensing library for the application: its trial, and the products it may
        /// log in to.
        /// </summary>
        public bool Init(ApplicationParameters applicationParameters, ToolOptions toolOptions)
        {
            if (applicationParameters == null)
            {
                Log(LogLevel.Error, "Init needs the application parameters");
                return false;
            }

            try
            {
                ProvisionalLicenseInfo trial = applicationParameters.TrialInfo;
                var arguments = new ApplicationArguments(applicationParameters.AppName, string.Empty,
                    trial.TrialLength, trial.FeatureId, trial.ApplicationCode);
                // The vendor code is the one the Licensing Service uses for this maker's keys.
                var serverArguments = new ServerArguments { VendorCode = VendorCodesMapper.GetVendorCode(VendorCodeType.VELNONOR) };
                LicensingFacade.Instance.Initialize(arguments, serverArguments, new LicenseOptions());
                LicensingFacade.Instance.UpdateProductList(applicationParameters.Products.Select(ToLicenseProduct).ToList());
                _parameters = applicationParameters;
                return true;
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, "Init failed: " + e.Message);
                return false;
            }
        }

        public void ShowManager()
        {
            LicensingFacade.Instance.ShowManager(_parameters?.TrialInfo.TrialLength ?? 0, false);
        }

        public void SetParentHandle(IntPtr handle)
        {
            LicensingFacade.Instance.SetParentHandle(handle);
        }

        public void SetCurrentCultureName(string cultureName)
        {
            LicensingFacade.Instance.SetCurrentCultureName(cultureName);
        }

        /// <summary>
        /// Logs in to the first of the products that has a licence. When none has one, an
        /// interactive login shows the activation wizard and tries again; a required product that
        /// stays without a licence is reported as a severe licence issue. Null when no product
        /// logged in.
        /// </summary>
        public Product LoginProduct(List<ProductInfo> products, bool isInteractive, bool isRequired)
        {
            List<LicenseProduct> licenseProducts = products.Select(ToLicenseProduct).ToList();
            LoginLicenseResult result = LoginFirst(licenseProducts);
            if (result == null && isInteractive)
            {
                var options = new ActivationOptions(_parameters?.TrialInfo.TrialLength ?? 0, true, false, null, null, null);
                LicensingFacade.Instance.ShowActivation(options, () => LoginFirst(licenseProducts) != null);
                result = LoginFirst(licenseProducts);
            }

            if (result == null)
            {
                string names = string.Join(", ", products.Select(x => x.Name));
                Log(LogLevel.Warning, "No license found for " + names);
                if (isRequired)
                {
                    OnBackgroundEvent?.Invoke(this, new BackgroundEvent(BackgroundEventType.SevereLicenseIssue,
                        "No license found for " + names));
                }

                return null;
            }

            ProductInfo info = products.First(x => int.Parse(x.Id) == result.LoggedInProductId);
            var productType = result.LicenseType == LicenseType.Trial ? LicenseProductType.Trial : LicenseProductType.Full;
            var product = new Product(info, result.LoggedInFeatures.Keys.ToList(), productType, result.ExpirationDate);
            lock (_products)
            {
                _products.Add(product);
            }

            return product;
        }

        public bool UpdateFromString(string v2cContent)
        {
            return LicensingFacade.Instance.UpdateFromString(v2cContent);
        }

        public void LogoutAll()
        {
            lock (_products)
            {
                foreach (Product product in _products.Where(x => x.LoggedIn))
                {
                    product.Logout();
                }

                _products.Clear();
            }
        }

        /// <summary>
        /// The product comes rebuilt from the client's JSON: the tool's own object for it is the
        /// one logged out, if there is one.
        /// </summary>
        public void Logout(Product product)
        {
            Product known;
            lock (_products)
            {
                known = _products.FirstOrDefault(x => x.Details.Id == product.Details?.Id);
                _products.Remove(known);
            }

            (known ?? product).Logout();
        }

        public void Shutdown()
        {
            LogoutAll();
            LicensingFacade.Instance.Dispose();
        }

        private LoginLicenseResult LoginFirst(List<LicenseProduct> licenseProducts)
        {
            return LicensingFacade.Instance.LoginFirstProduct(licenseProducts).FirstOrDefault(x => x.Success);
        }

        private static LicenseProduct ToLicenseProduct(ProductInfo info)
        {
            var features = info.Features.Select(x => new LicenseFeature(x.MinId, x.MaxId)).ToList();
            return new LicenseProduct(int.Parse(info.Id), info.Name, info.IsLocked, features);
        }

        private void Log(LogLevel level, string message)
        {
            OnLogMessage?.Invoke(this, new LogMessage { Level = level, Message = message });
        }
    }
}
