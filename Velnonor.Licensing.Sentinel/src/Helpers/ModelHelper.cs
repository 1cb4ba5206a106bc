/*
 * Turns a parsed feature record into a license type, state, dates and day counts.
 * GetTemporaryFeatureInfo picks the type and state from the license type string and the Expired
 * flag, then one of two calculators fills in the rest. GetFeatureInfo wraps that result with the
 * feature id and Usable. The GetDays helpers produce display values against DateTime.Now rather
 * than a passed-in time. TimeStart and ExpirationTime hold seconds from the epoch used in
 * GetDateFromSeconds, and TotalTime holds a length in seconds.
 */
using System;
using Velnonor.Licensing.Core;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Helpers
{
    public static class ModelHelper
    {
        public static FeatureInfo GetFeatureInfo(XmlFeature feature, DateTime dateTimeNow)
        {
            var temporaryInfo = GetTemporaryFeatureInfo(feature, dateTimeNow);
            // Only the type, state and FinishDate carry over; the day counts computed along the
            // way are dropped.
            return new FeatureInfo(feature.Id, temporaryInfo.LicenseType, temporaryInfo.State, temporaryInfo.FinishDate, feature.Usable);
        }

        public static TemporaryFeatureInfo GetTemporaryFeatureInfo(XmlFeature feature, DateTime dateTimeNow)
        {
            TemporaryFeatureInfo temporaryFeatureInfo;
            // Stays Perpetual for every type string except trial and expiration, unknown ones
            // included.
            var licenseType = LicenseType.Perpetual;
            var licenseState = feature.Expired ? LicenseState.Expired : LicenseState.Started;
            // ToLower makes type matching case-insensitive, and a null LicenseType throws here.
            if (feature.LicenseType.ToLower() == "trial")
            {
                licenseType = LicenseType.Trial;
                // This comparison is exact and case-sensitive, and a match overrides an Expired
                // state.
                if (feature.TimeStart == "uninitialized")
                {
                    licenseState = LicenseState.NotStarted;
                }

                temporaryFeatureInfo = GetTemporaryFeatureInfoFromTemporary(feature, licenseState, dateTimeNow);
            }
            else if (feature.LicenseType.ToLower() == "perpetual")
            {
                temporaryFeatureInfo = GetTemporaryFeatureInfoFromPerpetual(feature, licenseState);
            }
            else if (feature.LicenseType.ToLower() == "expiration")
            {
                licenseType = LicenseType.ExpirationDate;
                temporaryFeatureInfo = GetTemporaryFeatureInfoFromTemporary(feature, licenseState, dateTimeNow);
            }
            else
            {
                // Unknown types still use the time-based calculator, so they need TotalTime or a
                // numeric ExpirationTime.
                temporaryFeatureInfo = GetTemporaryFeatureInfoFromTemporary(feature, licenseState, dateTimeNow);
            }

            // Set here because neither calculator assigns LicenseType.
            temporaryFeatureInfo.LicenseType = licenseType;

            return temporaryFeatureInfo;
        }

        private static TemporaryFeatureInfo GetTemporaryFeatureInfoFromPerpetual(XmlFeature feature, LicenseState licenseState)
        {
            return new TemporaryFeatureInfo
            {
                Id = feature.Id,
                State = licenseState,
                TotalDays = 0
            };
        }

        private static TemporaryFeatureInfo GetTemporaryFeatureInfoFromTemporary(XmlFeature feature, LicenseState licenseState, DateTime dateTimeNow)
        {
            var ret = new TemporaryFeatureInfo
            {
                Id = feature.Id,
                State = licenseState
            };

            long ticks;
            // With TotalTime, the period has a fixed length starting at TimeStart; without it, the
            // period ends at the absolute ExpirationTime.
            if (feature.TotalTime != null)
            {
                ticks = long.Parse(feature.TotalTime);
                // Whole days, truncated: 2592000 seconds gives 2592000 / 3600 = 720 hours, then
                // 720 / 24 = 30 days.
                ret.TotalDays = (int)ticks / 3600 / 24;
                ret.DaysLeft = ret.TotalDays;

                if (licenseState != LicenseState.NotStarted)
                {
                    // TimeStart must be numeric here, or long.Parse throws.
                    var startDate = GetDateFromSeconds(long.Parse(feature.TimeStart));
                    ret.StartDate = startDate;

                    var finishDate = startDate.AddSeconds(ticks);
                    ret.FinishDate = finishDate;

                    var diff = finishDate - dateTimeNow;
                    // Rounded up: a finish 19.5 days away gives 20. Once the finish has passed,
                    // the value falls to 0 and then below, so a finish 1.5 days ago gives -1.
                    var daysleft = (int)Math.Ceiling(diff.TotalDays);
                    ret.DaysLeft = daysleft;
                }
            }
            else
            {
                var expiration = GetDateFromSeconds(long.Parse(feature.ExpirationTime));

                var diff = expiration - dateTimeNow;
                ticks = (long)diff.TotalSeconds;
                // Here TotalDays is what remains from now until expiration, not a length counted
                // from a start, and it drops to zero or below once expiration has passed.
                ret.TotalDays = (int)ticks / 3600 / 24;

                if (licenseState != LicenseState.NotStarted)
                {
                    var finishDate = expiration;
                    ret.FinishDate = finishDate;

                    var diffFinish = finishDate - dateTimeNow;
                    var daysleft = (int)Math.Ceiling(diffFinish.TotalDays);
                    ret.DaysLeft = daysleft;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds the seconds to the Unix epoch with DateTimeKind.Unspecified; for example, 86400
        /// yields one day after it.
        /// </summary>
        public static DateTime GetDateFromSeconds(long seconds)
        {
            var result = new DateTime(1970, 1, 1);
            return result.AddSeconds(seconds);
        }

        /// <summary>
        /// Obtiene los días que le quedan a una licencia.
        /// </summary>
        /// <param name="finishDate">La fecha de fin.</param>
        public static int GetDaysLeft(DateTime finishDate)
        {
            var now = DateTime.Now;
            // Reads the clock itself. A finish at or before now gives 0, and a finish 1.2 days
            // ahead gives 2.
            if (finishDate > now)
            {
                var days = (finishDate - now).TotalDays;
                return (int)Math.Ceiling(days);
            }

            return 0;
        }

        /// <summary>
        /// Returns display text: "-" for a not-started trial or temporary feature, a rounded-up
        /// count of days left, "0" once the time has passed, and an empty string for other license
        /// types or for a trial with neither a start nor an expiration time.
        /// </summary>
        public static string GetDaysTextLeft(XmlFeature featureForType)
        {
            // Trimmed and lowercased, so the "uninitialized" test here ignores case and
            // surrounding spaces, unlike the one in GetTemporaryFeatureInfo.
            var startTime = string.IsNullOrEmpty(featureForType.TimeStart) ? string.Empty : featureForType.TimeStart.Trim().ToLower();
            if (featureForType.LicenseType.ToLower() == "trial" || featureForType.LicenseType.ToLower() == "temporary")
            {
                if (startTime == "uninitialized")
                {
                    return "-";
                }

                if (!string.IsNullOrEmpty(startTime))
                {
                    return GetDaysDifference(featureForType.TotalTime, startTime);
                }

                if (!string.IsNullOrEmpty(featureForType.ExpirationTime))
                {
                    var now = DateTime.Now;
                    var result = new DateTime(1970, 1, 1);
                    var expiration = result.AddSeconds(long.Parse(featureForType.ExpirationTime));
                    if (expiration <= now)
                    {
                        return "0";
                    }

                    var diff = expiration - now;
                    if (diff.TotalDays >= 0)
                    {
                        return ((int)Math.Ceiling(diff.TotalDays)).ToString();
                    }
                    else
                    {
                        return "0";
                    }
                }
            }
            else if (featureForType.LicenseType.ToLower() == "expiration")
            {
                if (string.IsNullOrEmpty(featureForType.ExpirationTime))
                {
                    return "0";
                }

                var result = new DateTime(1970, 1, 1);
                var expiration = result.AddSeconds(long.Parse(featureForType.ExpirationTime.Trim().ToLower()));
                var now = DateTime.Now;
                var diff = expiration - now;

                if (diff.TotalDays >= 0)
                {
                    return ((int)Math.Ceiling(diff.TotalDays)).ToString();
                }
                else
                {
                    return "0";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Finish is start plus TotalTime, with an empty TotalTime counted as 0. Example: a feature
        /// started 2 days ago with 432000 seconds (5 days) has just under 3 days left, shown as
        /// "3".
        /// </summary>
        private static string GetDaysDifference(string featureTotalTime, string startTime)
        {
            var now = DateTime.Now;
            var result = new DateTime(1970, 1, 1);
            var recordedTime = result.AddSeconds(long.Parse(startTime));
            long totalSeconds = 0;
            if (!string.IsNullOrEmpty(featureTotalTime))
            {
                totalSeconds = long.Parse(featureTotalTime);
            }

            var finishDate = recordedTime.AddSeconds(totalSeconds);

            if (finishDate <= now)
            {
                return "0";
            }

            var diff = finishDate - now;

            return ((int)Math.Ceiling(diff.TotalDays)).ToString();
        }
    }
}
