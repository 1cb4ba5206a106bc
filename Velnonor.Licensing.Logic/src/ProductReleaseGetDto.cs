/*
 * Data shape for one release of a product line, holding its date, feature text, maintenance flag,
 * internal and external enablement, and sales product naming.
 */
using System;

namespace Velnonor.Licensing.Logic
{
    public class ProductReleaseGetDto
    {
        public string Id { get; set; }
        public DateTime Date { get; set; }
        public string Features { get; set; }
        public bool NeedsMaintenance { get; set; }
        public bool EnabledInternal { get; set; }
        public bool EnabledExternal { get; set; }
        public string SalesforceProductName { get; set; }
        public string SalesforceProductVersion { get; set; }
        /// <summary>
        /// Refers back to the owning line, which itself lists releases, forming a cycle when both
        /// sides are filled.
        /// </summary>
        public ProductLineGetDto ProductLine { get; set; }
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }
    }
}
