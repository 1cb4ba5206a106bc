/*
 * Orders license view models by the length of Id first, then by ordinal Id text, and puts nulls
 * last.
 */
using Velnonor.Licensing.UI.ViewModels;
using System.Collections.Generic;

namespace Velnonor.Licensing.UI.Comparers
{
    class LicenseViewModelComparer : IComparer<LicenseViewModel>
    {
        public int Compare(LicenseViewModel x, LicenseViewModel y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return 1;
            if (y == null)
                return -1;

            // Shorter ids sort first, so digit ids sort numerically: "9" comes before "10",
            // although ordinal text order alone would put "10" first.
            var value = x.Id.Length.CompareTo(y.Id.Length);

            if (value != 0)
                return value;

            value = string.Compare(x.Id, y.Id, System.StringComparison.Ordinal);

            return value;
        }
    }
}
