/*
 * Compares license models, and lists of them, either by full value or by id alone.
 * LicenseModelComparer.Equals checks a license's own fields and its products, which it sorts by id
 * and matches pair by pair through LicenseProductModelComparer. LicenseModelListComparer builds on
 * it: it sorts both sides by Id and walks them in step, as in a merge. That finds licenses present
 * in both lists, licenses sharing an id but differing in content, or licenses of x missing from y.
 * Distinct here uses the models' default equality, not the id comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velnonor.Licensing.Core.Model;

namespace Velnonor.Licensing.Core.Infrastructure
{
    public class LicenseModelComparer
    {
        public static bool Equals(LicenseModel x, LicenseModel y)
        {
            // Starts true when both sides are empty or both have products. For example, x with 2
            // products and y with none gives false before any field is checked. Products must not
            // be null on either side.
            var isProductsCoincidence = x.Products.Any() == y.Products.Any();
            if (x.Products.Any() && y.Products.Any())
            {
                // Equal counts are needed so that the pairwise walk below lines up.
                if (x.Products.Count() != y.Products.Count())
                {
                    return false;
                }

                // Sorting makes source order irrelevant: products [5,3] and [3,5] both pair 3 with
                // 3 and 5 with 5.
                var orderX = x.Products.OrderBy(p => p.Id);
                var orderY = y.Products.OrderBy(p => p.Id);

                for (int i = 0; i < orderX.Count(); i++)
                {
                    // Each pair is ANDed in, so one mismatching product makes the result false
                    // even though the loop runs to the end.
                    isProductsCoincidence &= LicenseProductModelComparer.Equals(orderX.ElementAt(i), orderY.ElementAt(i));
                }
            }

            // HostName, IpAddress and UpdateStatus take no part in equality.
            return isProductsCoincidence
                && x.Id == y.Id
                && x.Type == y.Type
                && x.VendorId == y.VendorId
                && x.IsLocked == y.IsLocked
                && x.IsRehostable == y.IsRehostable
                ;
        }
    }

    public class LicenseModelIdEqualityComparer : IEqualityComparer<LicenseModel>
    {
        public bool Equals(LicenseModel x, LicenseModel y)
        {
            // Equal Id strings, compared ordinally, make two licenses equal whatever their other
            // fields hold.
            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(LicenseModel obj)
        {
            // The hash comes from Id alone, so it agrees with Equals.
            return 2108858624 + EqualityComparer<string>.Default.GetHashCode(obj.Id);
        }
    }

    public static class LicenseModelListComparer
    {
        /// <summary>
        /// Same scheme as LicenseModelComparer.Equals one level up. Both lists empty is equal, one
        /// empty is not, differing counts are not; otherwise licenses sorted by Id are compared
        /// pair by pair.
        /// </summary>
        public static bool Equals(IEnumerable<LicenseModel> x, IEnumerable<LicenseModel> y)
        {
            var isProductsCoincidence = x.Any() == y.Any();
            if (x.Any() && y.Any())
            {
                if (x.Count() != y.Count())
                {
                    return false;
                }

                var orderX = x.OrderBy(p => p.Id);
                var orderY = y.OrderBy(p => p.Id);

                for (int i = 0; i < orderX.Count(); i++)
                {
                    isProductsCoincidence &= LicenseModelComparer.Equals(orderX.ElementAt(i), orderY.ElementAt(i));
                }
            }

            return isProductsCoincidence;
        }

        /// <summary>
        /// Returns (from x, from y) pairs of licenses whose Ids match but whose content differs.
        /// </summary>
        public static IEnumerable<Tuple<LicenseModel, LicenseModel>> IntersectByIdOnlyNotEqual(this IEnumerable<LicenseModel> x, IEnumerable<LicenseModel> y)
        {
            var intersectedLicenses = new List<Tuple<LicenseModel, LicenseModel>>();

            // Returning here also keeps ElementAt below from reading an empty sequence.
            if (!x.Any() || !y.Any())
            {
                return intersectedLicenses;
            }

            var orderX = x.Distinct().OrderBy(p => p.Id);
            var orderY = y.Distinct().OrderBy(p => p.Id);

            // i walks x and j walks y. The do loop runs its body before testing, which the
            // emptiness check above allows for.
            var i = 0; var j = 0;
            var licenseModelIdEqualityComparer = new LicenseModelIdEqualityComparer();
            do
            {
                var lmX = orderX.ElementAt(i);
                var lmY = orderY.ElementAt(j);
                if (licenseModelIdEqualityComparer.Equals(lmX, lmY) && !LicenseModelComparer.Equals(lmX, lmY))
                {
                    intersectedLicenses.Add(new Tuple<LicenseModel, LicenseModel>(lmX, lmY));
                    // Matching ids can pair only once, so both sides move on.
                    i++; j++;
                }
                else if (string.Compare(lmX.Id, lmY.Id) < 0)
                {
                    // x's Id sorts first, so it has no partner left in y.
                    i++;
                }
                else
                {
                    // Reached when y's Id sorts first, or when ids match and content is equal;
                    // then only j advances. For example, x=[A], y=[A with equal content] moves j,
                    // ends the loop, and yields no pair.
                    j++;
                }
            }
            while (i < orderX.Count() && j < orderY.Count());

            return intersectedLicenses;
        }

        /// <summary>
        /// Returns the licenses equal in full content on both sides, taken from x.
        /// </summary>
        public static IEnumerable<LicenseModel> Intersect(IEnumerable<LicenseModel> x, IEnumerable<LicenseModel> y)
        {
            var intersectedLicenses = new List<LicenseModel>();

            if (!x.Any() || !y.Any())
            {
                return intersectedLicenses;
            }

            var orderX = x.Distinct().OrderBy(p => p.Id);
            var orderY = y.Distinct().OrderBy(p => p.Id);

            var i = 0; var j = 0;
            do
            {
                var lmX = orderX.ElementAt(i);
                var lmY = orderY.ElementAt(j);
                if (LicenseModelComparer.Equals(lmX, lmY))
                {
                    intersectedLicenses.Add(lmX);
                    // Full equality implies equal Ids, so both sides advance.
                    i++; j++;
                }
                else if (string.Compare(lmX.Id, lmY.Id) < 0)
                {
                    i++;
                }
                else
                {
                    // Also reached when ids match but content differs, and then only y moves. For
                    // example, x=[A1], y=[A2, B]: A1 vs A2 differ, so j moves; A1 vs B gives A <
                    // B, so i moves and the loop ends with an empty result.
                    j++;
                }
            }
            while (i < orderX.Count() && j < orderY.Count());

            return intersectedLicenses;
        }

        /// <summary>
        /// With one side empty x is returned whole, so an empty x gives nothing.
        /// </summary>
        public static IEnumerable<LicenseModel> Except(IEnumerable<LicenseModel> x, IEnumerable<LicenseModel> y)
        {
            if (!x.Any())
            {
                return x;
            }

            if (!y.Any())
            {
                return x;
            }

            // Merging x and y and sorting by Id puts equal licenses from both sides next to each
            // other.
            var combined = new List<LicenseModel>();
            combined.AddRange(x.Distinct());
            combined.AddRange(y.Distinct());
            combined = combined.OrderBy(p => p.Id).ToList();
            var exceptedLicenses = new List<LicenseModel>();
            // The result starts as x without duplicates and loses each license that has an equal
            // neighbour in the merged list.
            exceptedLicenses.AddRange(x.Distinct());

            var i = 0;
            while (i < combined.Count - 1)
            {
                // Two equal neighbours are removed even when both come from x as separate
                // content-equal instances that Distinct keeps apart.
                if (LicenseModelComparer.Equals(combined[i], combined[i + 1]))
                {
                    // Example: x=[A,B], y=[B] merges to [A,B,B]. At i=1 the two B's match, every B
                    // is removed from the result, and i jumps to 3, giving [A].
                    exceptedLicenses.RemoveAll(item => LicenseModelComparer.Equals(item, combined[i]));
                    i++;
                }
                i++;
            }

            return exceptedLicenses;
        }
    }
}
