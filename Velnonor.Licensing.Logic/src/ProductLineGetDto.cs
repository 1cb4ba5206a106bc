/*
 * Data shape for a product line and its releases; each release refers back through ProductLine, so
 * the two types reference each other.
 */
using System;
using System.Collections.Generic;

namespace Velnonor.Licensing.Logic
{
    public class ProductLineGetDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public List<ProductReleaseGetDto> ProductReleases { get; set; }
        public DateTime Created { get; set; }
        public DateTime Updated { get; set; }
    }
}
