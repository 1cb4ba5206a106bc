/*
 * Equates licenses by Id alone. GetHashCode parses the Id as an integer, so "42" hashes to 42 and
 * a non-numeric Id such as "A1" hashes to 0. Equal Ids therefore always give equal hashes.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Core.Infrastructure;

namespace Velnonor.Licensing.Core.Comparers
{
    public class LicenseModelIdEqualityComparer :IEqualityComparer<LicenseModel>
    {
        public bool Equals(LicenseModel x, LicenseModel y)
        {
            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(LicenseModel obj)
        {
            int hashCode =0;
            if (!int.TryParse(obj.Id,out hashCode))
            {
                return 0;
            }
            return hashCode;
        }
    }
}
