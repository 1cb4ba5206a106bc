/*
 * Orders product view models so that non-expired ones come first, trials come before non-trials
 * within each group, and license id breaks ties; nulls go last.
 */
using Velnonor.Licensing.UI.ViewModels;
using System.Collections.Generic;

namespace Velnonor.Licensing.UI.Comparers
{
    class SimpleLicenseProductViewModelComparer : IComparer<SimpleLicenseProductViewModel>
    {
        public int Compare(SimpleLicenseProductViewModel x, SimpleLicenseProductViewModel y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return 1;
            if (y == null)
                return -1;

            // For bool, false sorts before true, so products that have not expired come first.
            var value = x.IsExpired.CompareTo(y.IsExpired);

            if (value != 0)
                return value;

            // Negating IsTrial puts trials first, because a trial gives false, which sorts before
            // true.
            value = (!x.IsTrial).CompareTo(!y.IsTrial);

            if(value!= 0)
                return value;

            value = string.Compare(x.LicenseId, y.LicenseId, System.StringComparison.Ordinal);

            return value;
        }
    }
}
