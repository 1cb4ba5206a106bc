/*
 * Compares two licenses by value. Their product lists must both be empty, or have equal counts and
 * match pairwise after sorting by Id. Then Id, Type, VendorId, IsLocked and IsRehostable must
 * match. For example, lists of two and three products give false at once, and an empty list
 * against a non-empty one does too.
 */
using Velnonor.Licensing.Core.Infrastructure;
using System;
using System.Linq;

namespace Velnonor.Licensing.Core.Comparers
{
    public class LicenseModelComparer
    {
        public static bool Equals(LicenseModel x, LicenseModel y)
        {
            var sameProductList = x.Products.Any() == y.Products.Any();

            if (x.Products.Any() && y.Products.Any())
            {
                if (x.Products.Count() != y.Products.Count())
                {
                    return false;
                }

                // Pairing is by position after sorting, and OrderBy keeps input order among equal
                // Ids, so products with duplicate Ids pair up in their original order.
                var orderedXProducts = x.Products.OrderBy(p => p.Id);
                var orderedYProducts = y.Products.OrderBy(p => p.Id);

                for (int i = 0; i < orderedXProducts.Count(); i++)
                {
                    sameProductList = sameProductList && LicenseProductModelComparer.Equals(orderedXProducts.ElementAt(i), orderedYProducts.ElementAt(i));
                }
            }

            return sameProductList
                && x.Id == y.Id
                && x.Type == y.Type
                && x.VendorId == y.VendorId
                && x.IsLocked == y.IsLocked
                && x.IsRehostable == y.IsRehostable;
        }
    }
}
