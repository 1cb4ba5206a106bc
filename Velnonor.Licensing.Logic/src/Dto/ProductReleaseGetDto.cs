/*
 * Holds one product release as ReleasesHelper deserializes it from the licensing web API's JSON.
 * ProductLine points back to a line whose own ProductReleases list can contain this release, so
 * the two types can reference each other.
 */
using System;
namespace Velnonor.Licensing.Logic.Dto
{
    internal class ProductReleaseGetDto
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
