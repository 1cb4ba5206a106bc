/*
 * Describes one release of a product line for transfer, with maintenance and internal or external
 * availability flags and Salesforce naming; ProductLine links back to the owning line.
 */
using System;

namespace Velnonor.Licensing.NewUx.Infrastructure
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

        public ProductLineGetDto ProductLine { get; set; }

        public DateTime Created { get; set; }

        public DateTime Updated { get; set; }
    }
}
