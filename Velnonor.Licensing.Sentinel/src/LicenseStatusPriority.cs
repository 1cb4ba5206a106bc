/*
 * Ranks license statuses by severity through a fixed table: None and Valid rank 0, the invalid
 * statuses rank 1 and OutdatedLM ranks 2.
 */
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Sentinel.Model;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Sentinel
{
    public static class LicenseStatusPriority
    {
        private static readonly Hashtable _priorities = new Hashtable()
        {
            {LicenseStatus.None, 0},
            {LicenseStatus.Valid, 0},
            {LicenseStatus.Invalid, 1},
            {LicenseStatus.InvalidNoLicense, 1},
            {LicenseStatus.InvalidNoAvailableLicenses, 1},
            {LicenseStatus.InvalidNotStarted, 1},
            {LicenseStatus.InvalidExpired, 1},
            {LicenseStatus.OutdatedLM, 2},
        };

        /// <summary>
        /// Returns the status with the highest rank, and InvalidNoLicense for an empty list.
        /// OrderByDescending is stable, so among ties the earliest wins: [Valid, InvalidExpired,
        /// Invalid] gives InvalidExpired. A status absent from the table makes the cast to int
        /// throw.
        /// </summary>
        public static LicenseStatus GetHighestStatus(List<LicenseStatus> contexts)
        {
            if (contexts.Count == 0)
            {
                return LicenseStatus.InvalidNoLicense;
            }

            var result = contexts
                .Select(x => new { Context = x, Priority = (int)_priorities[x] })
                .OrderByDescending((y => y.Priority))
                .First()
                .Context;

            return result;
        }

        public static int GetLicenseStatusPriority(LicenseStatus status)
        {
            // The lookup yields a boxed int, which is turned into text and parsed back.
            object prio = _priorities[status];
            return int.Parse(prio.ToString());
        }
    }
}
