/*
 * Flat product data that keeps ready-made text (DaysLeftText, ToolTip) beside raw values. Nothing
 * here keeps DaysLeft and DaysLeftText in step.
 */
using System;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class ProductModel
    {
        public string ProductName { get; set; }
        public int Id { get; set; }
        public string HostName { get; set; }
        public string HostKey { get; set; }
        public string Scope { get; set; }
        public string LicenseType { get; set; }
        public string DaysLeftText { get; set; }
        public int DaysLeft { get; set; }
        public DateTime ExpirationDate { get; set; }
        public bool LoggedIn { get; set; }
        public string ToolTip { get; set; }
    }
}
