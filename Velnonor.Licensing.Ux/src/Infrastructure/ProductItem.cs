/*
 * Holds one row of the license product list: identity, host, login state, license type, expiry
 * values and tooltip text, all filled in by ProductListProvider.
 */
using System;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class ProductItem
    {
        public int EmsId { get; set; }

        public string ProductName { get; set; }

        public string LicenseType { get; set; }

        public string DaysLeftText { get; set; }

        public int DaysLeft { get; set; }

        public string HostKey { get; set; }

        public string HostName { get; set; }

        public string Scope { get; set; }

        public bool LoggedIn { get; set; }

        public string ToolTip { get; set; }

        public DateTime ExpirationDate { get; set; }

        public bool IsExpired { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Call only after ExpirationDate is set; it compares against local now, so an expiry equal
        /// to now already counts as expired.
        /// </summary>
        internal void SetExpirationState()
        {
            IsExpired = ExpirationDate <= DateTime.Now;
        }
    }
}
