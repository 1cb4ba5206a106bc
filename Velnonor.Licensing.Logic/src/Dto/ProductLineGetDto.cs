/*
 * Holds one product line and its releases as read from the licensing web API. The constructor
 * starts the release list empty rather than null.
 */
using System;
using System.Collections.Generic;
namespace Velnonor.Licensing.Logic.Dto
{
    internal class ProductLineGetDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }
        public List<ProductReleaseGetDto> ProductReleases { get; set; }

        internal ProductLineGetDto()
        {
            ProductReleases = new List<ProductReleaseGetDto>();
        }
    }
}
