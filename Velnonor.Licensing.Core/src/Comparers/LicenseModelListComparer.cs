/*
 * Set-style operations over license lists, built on LicenseModelComparer. Each method sorts its
 * inputs by Id and then walks them in step, pairing elements by position or by Id. The sort and
 * string.Compare both use the current culture's string order, which keeps the two-index walks
 * aligned with the sorted sequences.
 */
using Velnonor.Licensing.Core.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Core.Comparers
{
    public static class LicenseModelListComparer
    {
        public static bool Equals(IEnumerable<LicenseModel> x, IEnumerable<LicenseModel> y)
        {
            // Two empty lists are equal, and an empty list never equals a non-empty one. Otherwise
            // the counts must match and the Id-sorted lists must agree element by element.
            var hasSameInfo = x.Any() == y.Any();

            if (x.Any() && y.Any())
            {
                if (x.Count() != y.Count())
                {
                    return false;
                }

                var orderedXLicenses = x.OrderBy(p => p.Id);
                var orderedYLicenses = y.OrderBy(p => p.Id);

                for (int i = 0; i < orderedXLicenses.Count(); i++)
                {
                    hasSameInfo = hasSameInfo && LicenseModelComparer.Equals(orderedXLicenses.ElementAt(i), orderedYLicenses.ElementAt(i));
                }
            }

            return hasSameInfo;
        }

        public static IEnumerable<Tuple<LicenseModel, LicenseModel>> IntersectByIdOnlyNotEqual(
            this IEnumerable<LicenseModel> x, IEnumerable<LicenseModel> y)
        {
            var result = new List<Tuple<LicenseModel, LicenseModel>>();

            // Returning early on an empty input keeps the do-while below from reading a first
            // element that is not there.
            if (!x.Any() || !y.Any()) return result;

            var orderedX = x.Distinct().OrderBy(p => p.Id);
            var orderedY = y.Distinct().OrderBy(p => p.Id);
            var indexX = 0;
            var indexY = 0;

            var comparer = new LicenseModelIdEqualityComparer();


            // Merge walk: a same-Id pair whose content differs is recorded and both sides advance;
            // otherwise one side advances. For example, take x Ids {1,3} and y Ids {1,2,3}, where
            // only the 1s differ. The 1/1 pair is recorded. Then 3 against 2 advances y. The 3s
            // are equal in content and Compare gives 0, so y advances and the loop ends. The
            // result holds only the Id 1 pair.
            do
            {
                var elementX = orderedX.ElementAt(indexX);
                var elementY = orderedY.ElementAt(indexY);
                if (comparer.Equals(elementX, elementY) && !LicenseModelComparer.Equals(elementX, elementY))
                {
                    result.Add(new Tuple<LicenseModel, LicenseModel>(elementX, elementY));
                    indexX = indexX + 1;
                    indexY = indexY + 1;
                }
                else if (string.Compare(elementX.Id, elementY.Id) < 0)
                {
                    indexX = indexX + 1;
                }
                else
                {
                    indexY = indexY + 1;
                }
            } while (indexX < orderedX.Count() && indexY < orderedY.Count());

            return result;
        }

        public static IEnumerable<LicenseModel> Intersect(IEnumerable<LicenseModel> x, IEnumerable<LicenseModel> y)
        {
            var result = new List<LicenseModel>();

            if (!x.Any() || !y.Any()) return result;

            var orderedX = x.Distinct().OrderBy(p => p.Id);
            var orderedY = y.Distinct().OrderBy(p => p.Id);
            var indexX = 0;
            var indexY = 0;

            // Same walk, but only fully equal pairs are kept, and the element from x goes into the
            // result.
            do
            {
                var elementX = orderedX.ElementAt(indexX);
                var elementY = orderedY.ElementAt(indexY);

                if (LicenseModelComparer.Equals(elementX, elementY))
                {
                    result.Add(elementX);
                    indexX = indexX + 1;
                    indexY = indexY + 1;
                }
                else if (string.Compare(elementX.Id, elementY.Id) < 0)
                {
                    indexX = indexX + 1;
                }
                else
                {
                    indexY = indexY + 1;
                }
            } while (indexX < orderedX.Count() && indexY < orderedY.Count());

            return result;
        }

        /// <summary>
        /// Removes licenses that exist in both x and y
        /// e.g. x = {A,B,C,F}, y = {B,C,D} => Result = {A,F}
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static IEnumerable<LicenseModel> Except(IEnumerable<LicenseModel> x, IEnumerable<LicenseModel> y)
        {
            // When x is empty it is returned; when y is empty, x is returned as it is, not de-duplicated.
            if (!x.Any()) return x;
            if (!y.Any()) return x;

            // Pooling both de-duplicated lists and sorting by Id puts a license from x next to its
            // equal copy from y when that Id occurs once per list. Each equal neighbour pair
            // removes every matching item from result. The i++ skips the pair's second element so
            // it is not compared again.
            var combined = new List<LicenseModel>();

            combined.AddRange(x.Distinct());
            combined.AddRange(y.Distinct());

            combined = combined.OrderBy(p => p.Id).ToList();

            var result = new List<LicenseModel>();
            result.AddRange(x.Distinct());

            for (var i = 0; i < combined.Count - 1; i++)
            {
                if (LicenseModelComparer.Equals(combined[i], combined[i + 1]))
                {
                    result.RemoveAll(item => LicenseModelComparer.Equals(item, combined[i]));
                    i++;
                }
            }

            return result;
        }
    }
}
