using Velnonor.Licensing.Core;
using Velnonor.Licensing.Core.Model;
using Velnonor.Licensing.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace VELNONOR.Licensing.ManagerTool.ToolApi
{
    /// <summary>
    /// Enum describing why a product logged out
    /// </summary>
    public enum LogoutReason
    {
        IdleTimeout,    // The product timed out from user inactivity
        LicenseLost     // The license for the product is no longer available
    }

    interface IProduct
    {
        /// <summary>
        /// OnLogout will be invoked if the product lost its license or timed out
        /// </summary>
        event EventHandler<LogoutReason> OnLogout;

        /// <summary>
        /// OnLogMessage will be invoked if the product has a message to log
        /// </summary>
        event EventHandler<LogMessage> OnLogMessage;
    }

    /// <summary>
    /// Represents an instance of a product. Logging out is handled either manually or 
    /// when the object is garbage collected
    /// </summary>
    public class Product : IProduct, IDisposable
    {
        /// <summary>
        /// Static, so one lock is shared by all products: logout and checks for different products
        /// never overlap with each other.
        /// </summary>
        private static readonly object _mutex = new object();
        private Thread _checker;

        /// <summary>
        /// Gets or sets the logged in state of the product
        /// </summary>
        public bool LoggedIn { get; set; }

		/// <summary>
		/// Availability of this product on the client machine.
		/// </summary>
		public LicenseProductType ProductType { get; set; }

		/// <summary>
		/// Gets or sets the feature IDs present in this product
		/// </summary>
		public IEnumerable<int> FeatureIds { get; set; }

        /// <summary>
        /// Gets or sets information about this product
        /// </summary>
        public ProductInfo Details { get; set; }

		/// <summary>
		/// Gets or sets the license expiration date
		/// </summary>
		public DateTime? ExpirationDate { get; set; }

		#region events

		/// <summary>
		/// User should subscribe to this to get a notification that product got logged out
		/// </summary>
		public event EventHandler<LogoutReason> OnLogout;

        /// <summary>
        /// User should subscribe to this to get a notification of logging events
        /// </summary>
        public event EventHandler<LogMessage> OnLogMessage;

        #endregion

        #region constructors

        /// <summary>
        /// Starts the checker thread at once, so the product begins re-checking its license as soon
        /// as it is built.
        /// </summary>
        public Product(ProductInfo info, IEnumerable<int> features, LicenseProductType prodType, DateTime expirationDate)
        {
            LoggedIn = true;

            Details = info;
            FeatureIds = features;
			ProductType = prodType;
            ExpirationDate = expirationDate;

            _checker = new Thread(() => Check())
            {
                IsBackground = true  // make sure this thread gets aborted if user does not logout()
            };
            _checker.Start();
        }

        /// <summary>
        /// Used when rebuilding a product from JSON; no checker thread is started.
        /// </summary>
        public Product()
        {

        }

        #endregion

        #region public methods

        public void Logout()
        {
            lock(_mutex)
            {
                if (!LoggedIn)
                {
                    var message = new LogMessage()
                    {
                        Level = LogLevel.Warning,
                        Message = "Called logout on a logged out product"
                    };

                    RaiseLogMessageEvent(message);

                    return;
                }

                // LoggedIn changes only when the library confirms the logout; on failure the
                // product stays logged in.
                if (Velnonor.Licensing.Ux.LicensingFacade.Instance.LogoutProduct(ToLicenseProduct(false)))
                {
                    LoggedIn = false;
                }
                else
                {
                    var message = new LogMessage()
                    {
                        Level = LogLevel.Error,
                        Message = "Failed to logout"
                    };

                    RaiseLogMessageEvent(message);
                }
            }
        }

        /// <summary>
        /// With range true the features come from the ranges in Details, for example MinId 10 and
        /// MaxId 12 become one range feature; otherwise each id in FeatureIds becomes its own
        /// feature.
        /// </summary>
        public LicenseProduct ToLicenseProduct(bool range)
        {
            var lic_features = new List<LicenseFeature>();

            if(range)
            {
                foreach(var f in Details.Features)
                {
                    var feat = new LicenseFeature(f.MinId, f.MaxId);
                    lic_features.Add(feat);
                }
            }
            else
            {
                foreach(var id in FeatureIds)
                {
                    var feat = new LicenseFeature(id);
                    lic_features.Add(feat);
                }
            }
            // Details must be set; a product rebuilt without Details makes this throw.
            return new LicenseProduct(int.Parse(Details.Id), Details.Name, Details.IsLocked, lic_features);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Each round logs the product out and back in over its full feature ranges while holding
        /// the lock, so a logout cannot slip in between.
        /// </summary>
        private void Check()
        {
            while (true)
            {
                lock (_mutex)
                {
                    if (!LoggedIn)
                    {
                        break;
                    }

                    if (!Velnonor.Licensing.Ux.LicensingFacade.Instance.LogoutProduct(ToLicenseProduct(false)))
                    {
                        var message = new LogMessage()
                        {
                            Level = LogLevel.Warning,
                            Message = "Failed to logout from checker thread"
                        };
                        RaiseLogMessageEvent(message);
                        // A failed logout ends the checker while LoggedIn stays true.
                        break;
                    }

                    var info = ToLicenseProduct(true);
                    var login_result = Velnonor.Licensing.Ux.LicensingFacade.Instance.LoginAllProducts(new List<LicenseProduct> { info });
                    // An empty result counts as a lost license, same as a failed login.
                    if (login_result.Count == 0 || !login_result[0].Success)
                    {
                        LoggedIn = false;
                        // The logout event is raised inside the lock, so handlers run while other
                        // products wait.
                        RaiseLogoutEvent(LogoutReason.LicenseLost);
                    }
                }

                // Check again after another minute elapses
                Thread.Sleep(60 * 1000);
            }
        }

        public void RaiseLogoutEvent(LogoutReason reason)
        {
            OnLogout?.Invoke(this, reason);
        }
        public void RaiseLogMessageEvent(LogMessage message)
        {
            OnLogMessage?.Invoke(this, message);
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Guards against logging out twice when both Dispose and the finalizer run.
        /// </summary>
        private bool disposedValue = false;

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (LoggedIn)
                {
                    // The finalizer also reaches here, so an undisposed product is logged out when
                    // it is collected.
                    Logout();
                }

                disposedValue = true;
            }
        }

        ~Product()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
