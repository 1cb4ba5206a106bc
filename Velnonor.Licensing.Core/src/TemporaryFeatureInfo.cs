/*
 * Plain holder for a time-limited feature: id, state, type, start and finish dates, total days and
 * days left, each set on its own.
 */
using System;

namespace Velnonor.Licensing.Core
{
    public class TemporaryFeatureInfo
    {
        public int Id { get; set; }
        public LicenseState State { get; set; }
        public LicenseType LicenseType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime FinishDate { get; set; }
        public int TotalDays { get; set; }
        public int DaysLeft { get; set; }
    }
}
