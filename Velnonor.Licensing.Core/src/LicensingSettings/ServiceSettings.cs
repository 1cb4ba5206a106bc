/*
 * Stores the last auto-update time and an integer periodicity whose unit is not given here.
 */
using System;

namespace Velnonor.Licensing.Core.LicensingSettings
{
    public class ServiceSettings
    {
        public DateTime LastAutoUpdateDate { get; set; }

        public int AutoUpdatePeriodicity { get; set; }
    }
}
