/*
 * Carries a product line's identity, enabled flag, timestamps and releases; each release can point
 * back to its line, so these references can form a cycle.
 */
using System;
using System.Collections.Generic;

namespace Velnonor.Licensing.NewUx.Infrastructure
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
