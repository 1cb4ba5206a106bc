/*
 * Data shapes for the product release list downloaded as JSON: each release carries its product
 * line, and each product line can list its releases. Only settable properties are defined, for
 * deserialization.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Core.Model;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class ProductReleaseGetDto
    {
        public string Id { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Comma-separated feature ids; LicenseUpdater skips entries starting with "!" and parses
        /// the rest as integers.
        /// </summary>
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

    public class ProductLineGetDto
    {
        public ProductLineGetDto()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// LicenseUpdater keeps only releases whose product line has this set.
        /// </summary>
        public bool Enabled { get; set; }
        public List<ProductReleaseGetDto> ProductReleases { get; set; }
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }
    }
}
